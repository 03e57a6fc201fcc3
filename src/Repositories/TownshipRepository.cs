/*
 * Loads townships either from local SQL through the inherited conn, as Townships rows, or from an
 * HTTP endpoint, as Township objects. The local queries cover one fixed Division_ID, that division
 * plus any township that has a business, and a name search. Every method catches its exceptions,
 * records them in StatusMessage and returns an empty sequence instead of throwing. The two model
 * types differ, so local and API results are not interchangeable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using IxnoZa.Model;
using System.Net.Http;
using Plugin.Connectivity;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace IxnoZa.Repositories
{
    public class TownshipRepository : BaseRepository
    {
        /// <summary>
        /// Name and region ID are passed as query parameters.
        /// </summary>
        const string Url = "http://api.listings.example/api/Township?keyID=YOUR_API_KEY&Name={0}&regionID={1}";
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
        /// Returns townships in the fixed Division_ID plus every township referenced by at least
        /// one business, sorted by name. A township in both sets appears once, because the
        /// conditions are ORed in one WHERE.
        /// </summary>
        public async Task<IEnumerable<Townships>> GetAllTownshipAsync()
        {
            try
            {
                string sql = string.Format("SELECT * FROM Townships WHERE Division_ID='DEBA42FF-8B7D-43B1-BF2C-828D8C8416F9'  " +
                    "OR Township_ID IN(SELECT DISTINCT Township_ID FROM Businesses) " +
                    " ORDER BY Name ASC");

                return await conn.QueryAsync<Townships>(sql);
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<Townships>();
        }
        /// <summary>
        /// Limited to the fixed Division_ID, so townships in other divisions are left out even if
        /// businesses use them.
        /// </summary>
        public async Task<IEnumerable<Townships>> GetYDTspAsync()
        {
            try
            {
                string sql = string.Format("SELECT * FROM Townships WHERE Division_ID='DEBA42FF-8B7D-43B1-BF2C-828D8C8416F9'  " +
                    " ORDER BY Name ASC");

                return await conn.QueryAsync<Townships>(sql);
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<Townships>();
        }

        /// <summary>
        /// Matches townships whose name contains the given text, ignoring case by upper-casing both
        /// sides.
        /// </summary>
        public async Task<IEnumerable<Townships>> GetTownshipAsyncByName(string name)
        {
            try
            {
                return await conn.Table<Townships>().Where(v => v.Name.ToUpper().Contains(name.ToUpper()))
                .ToListAsync();
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<Townships>();
        }

        /// <summary>
        /// Empty name or region is sent as an empty parameter; the name is URL-encoded, and
        /// failures return an empty sequence.
        /// </summary>
        public async Task<IEnumerable<Township>> GetAllTownshipsAsyncApi(string tspName,string regID)
        {
            try
            {
                // The region ID is inserted without URL encoding; only the name is escaped.
                using var httpClient = CreateHttpClient();
                string response = await httpClient.GetStringAsync(string.Format(Url,
            string.IsNullOrEmpty(tspName) ? "" : Uri.EscapeDataString(tspName), string.IsNullOrEmpty(regID) ? "" : regID));

                return JsonConvert.DeserializeObject<IEnumerable<Township>>(response);
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<Township>();
        }
    }
}
