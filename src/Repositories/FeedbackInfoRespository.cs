/*
 * Submits a feedback or free-listing entry by packing its fields into the path of a GET request
 * and decoding the JSON reply into a FreeListingID. Offline calls and failures both return a
 * default FreeListingID, and failures also set StatusMessage.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    public class FeedbackInfoRespository
    {
        /// <summary>
        /// Four path segments filled by InsertFreeListing.
        /// </summary>
        const string Url = "http://api.listings.example/api/keyID=YOUR_API_KEY/{0}/{1}/{2}/{3}";
        /// <summary>
        /// Holds the text of the last caught error; this class declares its own because it has no
        /// base class here.
        /// </summary>
        public string StatusMessage { get; set; }

        public bool CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }
        System.Net.Http.HttpClient CreateHttpClient()
        {
            var httpClient = new System.Net.Http.HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// When offline, no request is made and the default FreeListingID is returned. A null name,
        /// email or remark makes Uri.EscapeDataString throw, which ends in the catch with the same
        /// default result.
        /// </summary>
        public async Task<FreeListingID> InsertFreeListing(FeedbackInfo fbInfo)
        {
            try
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    using var httpClient = CreateHttpClient();
                    // Field order in the path is name, emails, remark, platform; each value is
                    // URL-encoded as one path segment.
                    string response = await httpClient.GetStringAsync(string.Format(Url,
                  Uri.EscapeDataString(fbInfo.name), Uri.EscapeDataString(fbInfo.emails),
                  Uri.EscapeDataString(fbInfo.remark), fbInfo.user_platform));
                    return JsonConvert.DeserializeObject<FreeListingID>(response);
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return new FreeListingID();
        }
    }
}
