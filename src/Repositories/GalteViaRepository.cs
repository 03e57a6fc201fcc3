/*
 * Fetches event listings for a name and a date from a JSON endpoint and returns them as
 * GalteViaEvent items. When offline it returns an empty sequence. Unlike the other repositories,
 * it has no exception handling, so errors reach the caller.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;
using Newtonsoft.Json;

namespace IxnoZa.Repositories
{
    public class GalteViaRepository
    {
        /// <summary>
        /// Name and date fill two path segments in that order.
        /// </summary>
        const string Url = "http://api.cityevents.example/{0}/{1}";

        public bool CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Name and date are inserted without URL encoding. Network errors and malformed JSON
        /// propagate to the caller because nothing here catches them.
        /// </summary>
        public async Task<IEnumerable<GalteViaEvent>> GetAll(string name,string date)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                using var httpClient = CreateHttpClient();
                string response = await httpClient.GetStringAsync(string.Format(Url, name ,date));

                return JsonConvert.DeserializeObject<IEnumerable<GalteViaEvent>>(response);
            }
            return Enumerable.Empty<GalteViaEvent>();
        }
        /// <summary>
        /// Builds a JSON-only client for one request; GetAll disposes it.
        /// </summary>
        System.Net.Http.HttpClient CreateHttpClient()
        {
            var httpClient = new System.Net.Http.HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }
    }
}
