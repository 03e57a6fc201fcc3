/*
 * Keeps the local Categories table in step with the remote category list and serves lookups on it.
 * UpdateCatFromAPI fetches every category, deletes unpublished ones through RemoveInactiveCat and
 * upserts the rest through SaveItemAsync. Favourites are set separately by ChangeStatusAsync and
 * survive later syncs, because updates never touch Is_Favourite. Every method catches its
 * exceptions, records them in StatusMessage and returns 0 or an empty sequence.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    //Inherit baserepository and implement inside BaseRepository
    public class CategoryRepository : BaseRepository
    {
        /// <summary>
        /// The {0} slot is the catName filter, which UpdateCatFromAPI fills with an empty string.
        /// </summary>
        const string UrlCat = "http://api.listings.example/api/Categories?keyID=YOUR_API_KEY&catName={0}";

        private HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// Returns only the last item's row count, not a total. For example, three categories saved
        /// as 1, 1, 0 return 0, and an empty list returns 0.
        /// </summary>
        public async Task<int> UpdateCatFromAPI()
        {
            try
            {
                int saveReturn = 0;
                using var httpClient = CreateHttpClient();
                var results = await httpClient.GetStringAsync(string.Format(UrlCat, ""));
                IEnumerable<API_Category> apiResult = JsonConvert.DeserializeObject<IEnumerable<API_Category>>(results);
                foreach (API_Category r in apiResult)
                {
                    Categories result = new Categories();
                    result.Category_ID = r.cat_guid;
                    result.Name = r.cat_name;
                    result.Name_Myanmar = r.cat_name_mm;
                    result.Name_Myanmar3 = r.cat_name_mm3;
                    result.Heading = r.Heading;
                    // Is_Favourite is set to 0 here, but SaveItemAsync ignores it when updating,
                    // so an existing favourite is kept.
                    result.Is_Favourite = 0;
                    // A cat_published of 0 means delete; any other value, not just 1, means save.
                    if (r.cat_published == 0)
                    {
                        saveReturn = await RemoveInactiveCat(result);
                    }
                    else
                    {
                        saveReturn = await SaveItemAsync(result);
                    }
                }
                return saveReturn;
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Upserts by Category_ID. An existing row gets new names and Heading but keeps its
        /// Is_Favourite; a missing one is inserted with Is_Favourite 0. Returns the affected row
        /// count that sqlite-net reports.
        /// </summary>
        public async Task<int> SaveItemAsync(Categories item)
        {
            try
            {
                Categories isExist = await this.conn.Table<Categories>().Where(c => c.Category_ID == item.Category_ID).FirstOrDefaultAsync();
                if (isExist != null)
                {
                    if (isExist.Category_ID == item.Category_ID)
                    {
                        isExist.Name = item.Name;
                        isExist.Name_Myanmar = item.Name_Myanmar;
                        isExist.Name_Myanmar3 = item.Name_Myanmar3;
                        isExist.Heading = item.Heading;
                        return await conn.UpdateAsync(isExist);
                    }
                    else
                    {
                        isExist = new Categories();
                        isExist.Category_ID = item.Category_ID;
                        isExist.Name = item.Name;
                        isExist.Name_Myanmar = item.Name_Myanmar;
                        isExist.Name_Myanmar3 = item.Name_Myanmar3;
                        isExist.Heading = item.Heading;
                        isExist.Is_Favourite = 0;
                        return await conn.InsertAsync(isExist);
                    }
                }
                else
                {
                    isExist = new Categories();
                    isExist.Category_ID = item.Category_ID;
                    isExist.Name = item.Name;
                    isExist.Name_Myanmar = item.Name_Myanmar;
                    isExist.Name_Myanmar3 = item.Name_Myanmar3;
                    isExist.Heading = item.Heading;
                    isExist.Is_Favourite = 0;
                    return await conn.InsertAsync(isExist);
                }

            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Deletes the stored row with the same Category_ID. Returns the count sqlite-net reports,
        /// or 0 when no row matches.
        /// </summary>
        public async Task<int> RemoveInactiveCat(Categories item)
        {
            try
            {
                Categories isExist = await this.conn.Table<Categories>().Where(c => c.Category_ID == item.Category_ID).FirstOrDefaultAsync();
                if (isExist != null)
                {
                    if (isExist.Category_ID == item.Category_ID)
                    {
                        return await conn.DeleteAsync(isExist);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Returns rows in whatever order SQLite yields, unlike GetCategoryAsyncByName, which sorts
        /// by Name.
        /// </summary>
        public async Task<IEnumerable<Categories>> GetAllCategoryAsync()
        {
            try
            {
                return await conn.Table<Categories>().ToListAsync();
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return Enumerable.Empty<Categories>();
        }

        public async Task<IEnumerable<Categories>> GetCategoryAsyncByName(string name)
        {
            try
            {
                // Upper-casing both sides makes the match case-insensitive. sqlite-net turns
                // Contains into a SQL LIKE, so an empty name matches every category that has a
                // name.
                return await this.conn.Table<Categories>().Where(v => v.Name.ToUpper().Contains(name.ToUpper())).OrderBy(c => c.Name).ToListAsync();
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return Enumerable.Empty<Categories>();
        }

        public async Task<IEnumerable<Categories>> GetCategoryAsyncByFavouriteName(string name)
        {
            try
            {
                // Same match as GetCategoryAsyncByName, but limited to Is_Favourite == 1 and not
                // sorted.
                return await this.conn.Table<Categories>().Where(v => v.Name.ToUpper().Contains(name.ToUpper()) && v.Is_Favourite == 1).ToListAsync();
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return Enumerable.Empty<Categories>();
        }

        /// <summary>
        /// An unknown catID leaves cat null, so the assignment throws, StatusMessage is set and 0
        /// is returned. Any integer is stored, but the queries here treat only 1 as a favourite.
        /// </summary>
        public async Task<int> ChangeStatusAsync(string catID, int isFavourite)
        {
            try
            {
                Categories cat = await this.conn.Table<Categories>().Where(b => b.Category_ID == catID).FirstOrDefaultAsync();
                cat.Is_Favourite = isFavourite;
                return await conn.UpdateAsync(cat);
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Only rows with Is_Favourite exactly 1 count as favourites.
        /// </summary>
        public async Task<IEnumerable<Categories>> GetFavouriteCategoryAsync()
        {
            try
            {
                return await this.conn.Table<Categories>().Where(b => b.Is_Favourite == 1).ToListAsync();
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("Failed to retrieve data. {0}", ex.Message);
            }

            return Enumerable.Empty<Categories>();
        }

    }
}
