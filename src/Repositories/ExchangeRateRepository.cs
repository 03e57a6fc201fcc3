/*
 * Fetches the latest exchange rates from a fixed public forex endpoint and decodes the JSON into a
 * CurrencyAPIResult. The request runs without checking CheckConnection first. Any network or
 * decoding error is caught and recorded in the inherited StatusMessage.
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
    public class ExchangeRateRepository : BaseRepository
    {
        const string Url = "http://forex.cbm.gov.mm/api/latest";

        public bool CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A new client is built for each request and accepts only JSON.
        /// </summary>
        System.Net.Http.HttpClient CreateHttpClient()
        {
            var httpClient = new System.Net.Http.HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// On any failure the caller gets a new, default CurrencyAPIResult rather than null, so it
        /// has to inspect StatusMessage or the result's contents to detect an error.
        /// </summary>
        public async Task<CurrencyAPIResult> GetLatestCER_FromAPI()
        {
            try
            {
                using var httpClient = CreateHttpClient();
                string response = await httpClient.GetStringAsync(Url);
                return JsonConvert.DeserializeObject<CurrencyAPIResult>(response);
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return new CurrencyAPIResult();
        }
    }
}
