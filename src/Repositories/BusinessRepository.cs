/*
 * Looks up business listings from two sources: SQL queries against the inherited conn, and HTTP
 * JSON endpoints read with a new client per request. Local queries join businesses to townships,
 * divisions and categories, sort by points descending and then by name, and page in memory with
 * Skip/Take over itemCountPerPage rows. The API path goes through GetBusinessAsyncApi or
 * GetBusinessAsyncApiByCategory. They check connectivity, turn a page number into skip and take
 * counts, and pass a new list to GetBusinessFromNewAPI to fill. Every data method catches its own
 * exceptions, writes the inherited StatusMessage and returns an empty or default result instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net.Http;
using IxnoZa.Model;
using Plugin.Connectivity;

namespace IxnoZa.Repositories
{
    public class BusinessRepository : BaseRepository
    {
        /// <summary>
        /// Six path segments, filled by GetBusinessFromAPI in this order: category, township,
        /// business name, include-ads flag, skip count and take count.
        /// </summary>
        const string Url = "http://api.listings.example/api/keyID=YOUR_API_KEY/{0}/{1}/{2}/{3}/{4}/{5}";
        const string UrlBiz = "http://api.listings.example/api/keyID=YOUR_API_KEY/{0}";
        const string UrlBizCat = "http://api.listings.example/api/keyID=YOUR_API_KEY/{0}/{1}";
        /// <summary>
        /// Query-string form used by GetBusinessFromNewAPI; RegionID is always filled with an empty
        /// value there.
        /// </summary>
        const string NewUrl = "http://api.listings.example/api/search?keyID=YOUR_API_KEY&bizname={0}&CatID={1}&TspID={2}&RegionID={3}&skipCount={4}&takeCount={5}&BrandName={6}";

        /// <summary>
        /// Page size shared by every paged method here; for example, page 2 skips 20 * 2 = 40 rows
        /// and takes the next 20.
        /// </summary>
        const int itemCountPerPage = 20;

        /// <summary>
        /// Reports only the device's current connectivity; no request is made.
        /// </summary>
        public bool CheckConnection()
        {
            if (CrossConnectivity.Current.IsConnected)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Each call builds a new client that accepts only JSON; callers dispose it with a using
        /// declaration once their single request is done.
        /// </summary>
        System.Net.Http.HttpClient CreateHttpClient()
        {
            var httpClient = new System.Net.Http.HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            return httpClient;
        }

        /// <summary>
        /// Appends the decoded items to selectResult and returns that same list. On failure the
        /// caller's list is left untouched and an empty sequence is returned instead.
        /// </summary>
        public async Task<IEnumerable<BusinessesDTO>> GetBusinessFromAPI(List<BusinessesDTO> selectResult, string catID, string tspID, string bizName, int includeAds, int skipCount, int takeCount)
        {
            try
            {
                using var httpClient = CreateHttpClient();
                // An empty category, township or name becomes a single space so that each value
                // stays in its own path segment and later values do not shift position.
                string response = await httpClient.GetStringAsync(string.Format(Url,
              string.IsNullOrEmpty(catID) ? " " : catID, string.IsNullOrEmpty(tspID) ? " " : tspID,
              string.IsNullOrEmpty(bizName) ? " " : bizName, includeAds.ToString(), skipCount.ToString(), takeCount.ToString()));

                IEnumerable<BusinessesDTO> datas = JsonConvert.DeserializeObject<IEnumerable<BusinessesDTO>>(response);
                // A response body of JSON null decodes to null, so ToList throws and control goes
                // to the catch.
                if (datas.ToList().Count > 0)
                {
                    foreach (var item in datas)
                    {
                        selectResult.Add(item);
                    }
                }
                return selectResult;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessesDTO>();
        }

        /// <summary>
        /// Matches the category exactly after upper-casing it. A null categoryID throws inside the
        /// try and yields an empty result. Township comes back as "township, division" built in
        /// SQL.
        /// </summary>
        public async Task<IEnumerable<BusinessesDTO>> GetBusinessAsyncByCategory(string categoryID, int pageCount)
        {
            try
            {
                // The whole matching set is fetched and then paged in memory, so page 3 reads
                // every row and keeps rows 60 to 79.
                List<BusinessesDTO> businessList = (await conn.QueryAsync<BusinessesDTO>("SELECT B.Business_ID, B.Name, B.Address, B.Logo, B.Phones, B.Points, T.Name || ', ' || D.Name as Township " +
                    " FROM Businesses B " +
                " INNER JOIN Townships T ON B.Township_ID = T.Township_ID " +
                " INNER JOIN Divisions D on T.Division_ID = D.Division_ID " +
                " INNER JOIN BusinessCategory BC ON B.Business_ID = BC.Business_ID AND BC.Category_ID = ? ORDER BY B.Points DESC , B.Name ASC ", categoryID.ToUpper()))
                    .Skip(itemCountPerPage * pageCount).Take(itemCountPerPage).ToList();

                if (businessList.Count == 0)
                {
                    businessList = new List<BusinessesDTO>();
                }

                return businessList;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessesDTO>();
        }

        /// <summary>
        /// Unlike the two-argument overload, category is a LIKE substring match and the name is
        /// checked against both Name and Name_Myanmar. Without DISTINCT, a business linked to two
        /// matching categories appears once per category.
        /// </summary>
        public async Task<IEnumerable<BusinessesDTO>> GetBusinessAsyncByCategory(string categoryID, int pageCount, string name)
        {
            try
            {
                // Null becomes "" so that the pattern is "%%", which matches any category ID.
                categoryID = (categoryID == null) ? "" : categoryID.ToUpper();

                String sql = "SELECT B.Business_ID, B.Name, B.Address, B.Logo, B.Phones, B.Points, T.Name || ', ' || D.Name AS Township, " +
                " C.Name AS CatName, C.Name_Myanmar AS CatNameMyanmar, C.Name_Myanmar3 AS CatNameMyanmar3,B.Website,B.Emails,B.SocialProfile,B.GoogleMap " +
                " FROM Businesses B " +
                " INNER JOIN Townships T ON B.Township_ID = T.Township_ID " +
                " INNER JOIN Divisions D on T.Division_ID = D.Division_ID " +
                " INNER JOIN BusinessCategory BC ON B.Business_ID = BC.Business_ID " +
                " INNER JOIN Categories C ON C.Category_ID = BC.Category_ID " +
                " WHERE C.Category_ID LIKE ? " +
                " AND (B.Name LIKE ? OR B.Name_Myanmar LIKE ? ) " +
                " ORDER BY B.Points DESC, B.Name ASC ";

                // The name is wrapped as "%name%" for both name columns; a null name also gives
                // "%%" and so does not filter.
                List<BusinessesDTO> businessList = (await conn.QueryAsync<BusinessesDTO>(sql, "%" + categoryID + "%", "%" + name + "%", "%" + name + "%"))
                    .Skip(itemCountPerPage * pageCount).Take(itemCountPerPage).ToList();

                if (businessList.Count == 0)
                {
                    businessList = new List<BusinessesDTO>();
                }

                return businessList;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessesDTO>();
        }

        /// <summary>
        /// Adds a township substring filter to the category and name filters. DISTINCT removes only
        /// rows that are identical across all selected columns, so a business under two matching
        /// categories still appears twice because CatName differs.
        /// </summary>
        public async Task<IEnumerable<BusinessesDTO>> GetBusinessAsync(string categoryID, int pageCount, string name, string townshipID)
        {
            try
            {
                categoryID = (categoryID == null) ? "" : categoryID.ToUpper();
                townshipID = (townshipID == null) ? "" : townshipID.ToUpper();
                if (!String.IsNullOrEmpty(name))
                {
                    // A typographic right quote is turned into a plain apostrophe, so "Joe’s" is
                    // searched as "Joe's".
                    if (name.Contains("’"))
                    {
                        name = name.Replace("’", "'");
                    }
                }
                String sql = "SELECT DISTINCT B.Business_ID, B.Name, B.Name_Myanmar, B.Name_Myanmar3, B.Address, B.Logo, B.Phones, B.Points, T.Name || ', ' || D.Name as Township , " +
                " C.Name AS CatName, C.Name_Myanmar AS CatNameMyanmar, C.Name_Myanmar3 AS CatNameMyanmar3,B.Website,B.Emails,B.SocialProfile,B.GoogleMap " +
                " FROM Businesses B " +
                " INNER JOIN Townships T ON B.Township_ID = T.Township_ID " +
                " INNER JOIN Divisions D on T.Division_ID = D.Division_ID " +
                " INNER JOIN BusinessCategory BC ON B.Business_ID = BC.Business_ID " +
                " INNER JOIN Categories C ON C.Category_ID = BC.Category_ID " +
                " WHERE C.Category_ID LIKE ? " +
                " AND (B.Name LIKE ? OR B.Name_Myanmar LIKE ? ) " +
                " AND B.Township_ID LIKE ? " +
                " ORDER BY B.Points DESC, B.Name ASC ";

                // For example, township "ab12" becomes the pattern "%AB12%". Null or empty filters
                // become "%%" and match everything.
                List<BusinessesDTO> businessList = (await conn.QueryAsync<BusinessesDTO>(sql, "%" + categoryID + "%", "%" + name + "%", "%" + name + "%", "%" + townshipID + "%"))
                    .Skip(itemCountPerPage * pageCount).Take(itemCountPerPage).ToList();

                if (businessList.Count == 0)
                {
                    businessList = new List<BusinessesDTO>();
                }

                return businessList;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessesDTO>();
        }
        /// <summary>
        /// The ID is written into the SQL text as an integer. The inner join means a business whose
        /// Township_ID has no match returns no row. No row, or a failure, yields a new empty
        /// Businesses rather than null.
        /// </summary>
        public async Task<Businesses> GetBusinessAsyncByBussinessID(int bussinessID)
        {
            Businesses busInfo = new Businesses();
            try
            {
                String sql = "SELECT B.Business_ID, B.Name,B.Name_Myanmar,B.Name_Myanmar3, B.Phones, B.Emails, B.Address,B.Township_ID,T.Name AS Township, " +
                " B.Points, B.BusinessProfile,B.Website,B.Logo,B.SocialProfile,B.ProductService,B.Specialization,B.GoogleMap,B.WorkingHour,B.VideoLink,B.Photos " +
                " FROM Businesses B " +
                " INNER JOIN Townships T ON B.Township_ID = T.Township_ID " +
                " WHERE B.Business_ID= " + bussinessID.ToString() + "";

                List<Businesses> busList = await conn.QueryAsync<Businesses>(sql);
                if (busList.Count == 0)
                {
                    busInfo = new Businesses();
                }
                else
                {
                    busInfo = busList.First();
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return busInfo;
        }
        /// <summary>
        /// When the business has no categories, the result holds one default Categories instead of
        /// being empty. If the query throws, the initial empty list is returned.
        /// </summary>
        public async Task<List<Categories>> GetAllCategoriesByBussinessID(int bussinessID)
        {
            List<Categories> catList = new List<Categories>();
            try
            {
                String sql = "SELECT C.*" +
                " FROM BusinessCategory BC INNER JOIN Categories C ON BC.Category_ID = C.Category_ID " +
                " WHERE BC.Business_ID = " + bussinessID.ToString() + "";

                List<Categories> categoryList = await conn.QueryAsync<Categories>(sql);
                if (categoryList.Count == 0)
                {
                    catList.Add(new Categories());
                }
                else
                {
                    catList = categoryList.ToList();
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return catList;
        }
        /// <summary>
        /// Only links flagged Main=1 count. The first such category is returned, or a new empty
        /// Categories when there is none or the query fails.
        /// </summary>
        public async Task<Categories> GetMainCategoryByBussinessID(int bussinessID)
        {
            Categories catInfo = new Categories();
            try
            {
                String sql = "SELECT C.*" +
                " FROM BusinessCategory BC INNER JOIN Categories C ON BC.Category_ID = C.Category_ID " +
                " WHERE BC.Main=1 AND BC.Business_ID = " + bussinessID.ToString() + "";

                List<Categories> categoryList = await conn.QueryAsync<Categories>(sql);
                if (categoryList.Count == 0)
                {
                    catInfo = new Categories();
                }
                else
                {
                    catInfo = categoryList.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return catInfo;
        }


        /// <summary>
        /// New API
        /// </summary>
        public async Task<IEnumerable<BusinessApiDTO>> GetBusinessAsyncApi(string name, string categoryID, string townshipID,string brandName, int pageCount)
        {
            // Uppercases the category and township IDs and returns an empty list without any
            // request while offline.
            try
            {
                categoryID = (categoryID == null) ? "" : categoryID.ToUpper();
                townshipID = (townshipID == null) ? "" : townshipID.ToUpper();
                List<BusinessApiDTO> businessList = new List<BusinessApiDTO>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    
                    // The page number becomes the skip count; for example, pageCount 1 gives
                    // skipCount 20 and takeCount 20.
                    return await GetBusinessFromNewAPI(businessList, categoryID, townshipID, name, brandName, itemCountPerPage * pageCount, itemCountPerPage);

                }
                else
                    return businessList;


            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessApiDTO>();
        }

        /// <summary>
        /// The name and brand name are URL-encoded into the query string; no region is chosen.
        /// </summary>
        public async Task<IEnumerable<BusinessApiDTO>> GetBusinessFromNewAPI(List<BusinessApiDTO> selectResult, string catID, string tspID, string bizName,string brandName, int skipCount, int takeCount)
        {
            try
            {
                using var httpClient = CreateHttpClient();
                // Both straight and typographic apostrophes become two straight apostrophes before
                // URL encoding; for example, "Joe’s" is sent as the encoded form of "Joe''s".
                if (!String.IsNullOrEmpty(bizName))
                {
                    if (bizName.Contains("'"))
                    {
                        bizName = bizName.Replace("'", "''");
                    }
                    if (bizName.Contains("’"))
                    {
                        bizName = bizName.Replace("’", "''");
                    }
                }
                // A category or township of "0" is sent empty, the same as null or empty. The name
                // and brand are URL-encoded, while the IDs are inserted as given.
                string response = await httpClient.GetStringAsync(string.Format(NewUrl,
              string.IsNullOrEmpty(bizName) ? "" : Uri.EscapeDataString(bizName), string.IsNullOrEmpty(catID) ? "" : (catID == "0") ? "" : catID,
               string.IsNullOrEmpty(tspID) ? "" : (tspID == "0") ? "" : tspID, "",
               skipCount.ToString(), takeCount.ToString(), string.IsNullOrEmpty(brandName) ? "" : Uri.EscapeDataString(brandName)));

                IEnumerable<BusinessApiDTO> datas = JsonConvert.DeserializeObject<IEnumerable<BusinessApiDTO>>(response);
                if (datas.ToList().Count > 0)
                {
                    foreach (var item in datas)
                    {
                        selectResult.Add(item);
                    }
                }
                // Returns the caller's list with the new items appended, so items already in it
                // are kept ahead of this page.
                return selectResult;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessApiDTO>();
        }

        /// <summary>
        /// Same paging and offline behaviour as GetBusinessAsyncApi, with township and brand always
        /// sent empty.
        /// </summary>
        public async Task<IEnumerable<BusinessApiDTO>> GetBusinessAsyncApiByCategory(string categoryID, int pageCount, string name)
        {
            try
            {
                categoryID = (categoryID == null) ? "" : categoryID.ToUpper();
                List<BusinessApiDTO> businessList = new List<BusinessApiDTO>();
                if (CrossConnectivity.Current.IsConnected)
                {
                    return await GetBusinessFromNewAPI(businessList, categoryID, "", name,"", itemCountPerPage * pageCount, itemCountPerPage);
                                 
                }
                else
                    return businessList;
            }
            catch (Exception ex)
            {
                StatusMessage = $"Failed to retrieve data. {ex.Message}";
            }
            return Enumerable.Empty<BusinessApiDTO>();
        }

    }
}
