/*
 * Wraps three kinds of HTTP GET against a JSON API: a generic one that deserializes into T, a
 * Basic-auth one that returns raw text, and a search that returns the body or the status text.
 * Each call builds and disposes its own HttpClient. None throws on a non-success status, but
 * network failures escape the two string-returning methods.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace IxnoZa.Repositories
{
    public class APIServiceRepository
    {

        private HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// Any failure, whether network, non-success status or bad JSON, returns new T(). An empty
        /// result and an error therefore look the same to callers, and the new() constraint exists
        /// for this fallback.
        /// </summary>
        protected async Task<T> GetAsync<T>(string url) where T : new()
        {
            using HttpClient httpClient = CreateHttpClient();
            try
            {
                string response = await httpClient.GetStringAsync(url);
                return await Task.Run(() => JsonConvert.DeserializeObject<T>(response));
            }
            catch (Exception)
            {
                return new T();
            }
        }

        /*Start of basic auth*/
        public static byte[] convertStringtoByteArray(string query, string page, string category_unique_id)
        {
            // Joins the three values with colons before UTF-8 encoding; for example "cafe", "2",
            // "x1" becomes "cafe:2:x1".
            return Encoding.UTF8.GetBytes(query + ":" + page + ":" + category_unique_id);
        }

        public static async Task<string> basicAuthTask(string query, string page, string category_unique_id, string apiUrl)
        {
            using (var httpClient = new HttpClient())
            {
                // The Basic credential is the Base64 of that joined string, sent alongside a fixed
                // ApiKey header.
                httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue(
                       "Basic", Convert.ToBase64String(convertStringtoByteArray(query, page, category_unique_id)));

                using (var request = new HttpRequestMessage(HttpMethod.Get, apiUrl))
                {
                    request.Headers.Add("ApiKey", "KeyValue");

                    using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
                    {
                        // Returns the body whatever the status code, so an error page comes back
                        // as ordinary text.
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        public async Task<string> GetSearchResultAsync(string query, string page, string category_unique_id, string apiUrl)
        {
            // Query values are concatenated without URL encoding after apiUrl.
            using var httpClient = CreateHttpClient();
            var response = await httpClient.GetAsync(apiUrl + "search?query=" + query + "&page=" + page + "&category_unique_id=" + category_unique_id);
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
            {
                // On failure the reason phrase is returned in place of the body. Callers get a
                // string either way and must tell the two apart themselves.
                return response.ReasonPhrase;
            }
        }
    }
}
