/*
 * Fetches the app version from the remote API when the device reports a network connection,
 * deserializing it into YDVersion. Offline or on any error it returns an empty YDVersion whose
 * Version is null; only the error path sets StatusMessage.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    public class VersionRepository
    {
        const string Url = "http://api.listings.example/api/keyID=YOUR_API_KEY/version";
        public string StatusMessage { get; set; }

        public async Task<YDVersion> GetVersion()
        {

            try
            {
                // When offline no request is made, and StatusMessage keeps whatever it held
                // before.
                if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    using var httpClient = CreateHttpClient();
                    var results = await httpClient.GetStringAsync(Url);
                    return JsonConvert.DeserializeObject<YDVersion>(results);
                }

            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return new YDVersion();
        }

        private HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }
    }
}
