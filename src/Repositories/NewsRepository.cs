/*
 * Reads news from a JSON API in three forms: a paged list of all items, a paged list for one
 * category, and the entries for one item ID. Each method returns an empty sequence when the device
 * is offline. None of them catches exceptions, so network and decoding errors reach the caller.
 * Paging uses a page size of 10, which is half the size used by the business listings.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    public class NewsRepository
    {
        /// <summary>
        /// Path segments are skip count and then take count.
        /// </summary>
        const string Url = "http://api.listings.example/api/keyID=YOUR_API_KEY/news/{0}/{1}";
        /// <summary>
        /// Path segments are category ID, skip count and take count.
        /// </summary>
        const string Url_ByCatId = "http://api.listings.example/api/keyID=YOUR_API_KEY/news/{0}/{1}/{2}";
        /// <summary>
        /// The single segment is the item ID.
        /// </summary>
        const string Url_Detail = "http://api.listings.example/api/keyID=YOUR_API_KEY/items/{0}";
        /// <summary>
        /// Page size for news; pageNo 3 gives skipCount 30 and takeCount 10.
        /// </summary>
        const int itemCountPerPage = 10;


        public bool CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Page numbers start at 0, so page 0 requests the first 10 items.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<NewsList>> GetAll(int pageNo)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                using var httpClient = CreateHttpClient();
                var skipCount = itemCountPerPage * pageNo;
                var takeCount = itemCountPerPage;
                string response = await httpClient.GetStringAsync(string.Format(Url, skipCount.ToString(), takeCount.ToString()));

                return JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<NewsList>>(response);
            }
            return System.Linq.Enumerable.Empty<NewsList>();
        }

        /// <summary>
        /// The category ID is inserted into the path without URL encoding.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<NewsList>> GetAllByCategoryId(string cat_Id, int pageNo)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                using var httpClient = CreateHttpClient();
                var skipCount = itemCountPerPage * pageNo;
                var takeCount = itemCountPerPage;
                string response = await httpClient.GetStringAsync(string.Format(Url_ByCatId,cat_Id, skipCount.ToString(), takeCount.ToString()));

                return JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<NewsList>>(response);
            }
            return System.Linq.Enumerable.Empty<NewsList>();
        }

        /// <summary>
        /// The detail call also returns a sequence of NewsList rather than a single item, decoded
        /// from the same JSON shape as the list calls.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<NewsList>> GetAllDetail(string item_Id)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                using var httpClient = CreateHttpClient();
                string response = await httpClient.GetStringAsync(string.Format(Url_Detail, item_Id));
                return JsonConvert.DeserializeObject<System.Collections.Generic.IEnumerable<NewsList>>(response);
            }
            return System.Linq.Enumerable.Empty<NewsList>();
        }
        /// <summary>
        /// Each call gets its own JSON-only client, which the caller disposes.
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
