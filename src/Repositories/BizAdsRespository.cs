/*
 * Pulls the current ads from the listing service as JSON and writes each into the local Businesses
 * table under its ad ID, inserting rows not yet there and overwriting the rest, then fetches the
 * inactive ads and deletes their rows. Both requests share one client, and any exception ends the
 * run with 0.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    /// <summary>
    /// Keeps the advertised businesses in the local Businesses table: saves the current ads and
    /// deletes the inactive ones.
    /// </summary>
    public class BizAdsRespository : BaseRepository
    {
        /// <summary>
        /// {0} takes the endpoint name, "ads" or "inactiveads".
        /// </summary>
        const string Url = "http://api.listings.example/api/keyID=YOUR_API_KEY/{0}";

        /// <summary>
        /// Each call gets its own client that asks for JSON; the caller's using declaration
        /// disposes it.
        /// </summary>
        private HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// Returns the number of ads saved; a failure sets StatusMessage and returns 0.
        /// </summary>
        public async Task<int> UpdateBusinessByAPI()
        {
            try
            {
                int saveReturn = 0;
                using var httpClient = CreateHttpClient();
                var ads = JsonConvert.DeserializeObject<IEnumerable<AdsBiz>>(await httpClient.GetStringAsync(string.Format(Url, "ads")));
                foreach (AdsBiz ad in ads)
                {
                    Businesses biz = await conn.Table<Businesses>().Where(b => b.Business_ID == ad.Advertisement_ID).FirstOrDefaultAsync();
                    // A new row gets only its ID here; the copies below fill new and existing rows
                    // alike.
                    bool isNew = biz == null;
                    if (isNew)
                    {
                        biz = new Businesses { Business_ID = ad.Advertisement_ID };
                    }
                    biz.Name = ad.Name;
                    biz.Name_Myanmar = ad.Name_Myanmar;
                    biz.Name_Myanmar3 = ad.Name_Myanmar3;
                    biz.Phones = ad.Phones;
                    biz.Address = ad.Address;
                    biz.Emails = ad.Emails;
                    biz.Township_ID = ad.Township_ID;
                    biz.Township = ad.Township;
                    biz.Points = ad.Point;
                    biz.Website = ad.Website;
                    biz.Logo = ad.Logo;
                    // Adds the row count each insert or update reports, so two new ads and one
                    // existing ad give 3.
                    saveReturn += isNew ? await conn.InsertAsync(biz) : await conn.UpdateAsync(biz);
                }

                // Runs only after every ad is saved, so an ad that is also listed as inactive ends
                // up deleted; a failure here keeps the saves but returns 0.
                var inactiveAds = JsonConvert.DeserializeObject<IEnumerable<InactiveAds>>(await httpClient.GetStringAsync(string.Format(Url, "inactiveads")));
                foreach (InactiveAds ad in inactiveAds)
                {
                    await conn.DeleteAsync<Businesses>(ad.Advertisement_ID);
                }
                return saveReturn;
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return 0;
        }
    }
}
