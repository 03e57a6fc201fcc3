// Stand-in for the app's web services, which can't be reached from here: one small web app that
// answers for the listing service (api.listings.example), the city-events service
// (api.cityevents.example) and the exchange-rate service (forex.cbm.gov.mm), told apart by Host.
// The app reaches it through an HTTP proxy setting that points at this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace ListingService
{
    public static class ListingServer
    {
        const string Listings = "api.listings.example";
        const int SearchPageSize = 20;
        static readonly StringComparison IgnoreCase = StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Builds the service over the sample data (data.json beside it unless dataFile is given).
        /// </summary>
        public static WebApplication Create(string[] args, string dataFile = null)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var data = ListingData.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
            builder.Services.AddSingleton(data);
            var app = builder.Build();

            app.MapGet("/api/Categories", (string catName) =>
                data.Categories.Where(c => string.IsNullOrEmpty(catName) || c.cat_name.Contains(catName, IgnoreCase))).RequireHost(Listings);

            app.MapGet("/api/Township", (string Name, string regionID) =>
                data.Townships.Where(t => (string.IsNullOrEmpty(Name) || t.Name.Contains(Name, IgnoreCase))
                    && (string.IsNullOrEmpty(regionID) || t.Region_ID.Equals(regionID, IgnoreCase)))).RequireHost(Listings);

            app.MapGet("/api/search", (HttpRequest request, string bizname, string CatID, string TspID, int? skipCount, int? takeCount) =>
            {
                string query = request.Query["query"], page = request.Query["page"], category = request.Query["category_unique_id"];
                string auth = request.Headers.Authorization;
                if (query == null && auth != null && auth.StartsWith("Basic "))
                {
                    var parts = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':');
                    query = parts[0];
                    page = parts.ElementAtOrDefault(1);
                    category = parts.ElementAtOrDefault(2);
                }
                if (query != null)
                {
                    int.TryParse(page, out int pageNo);
                    return Find(data, query, category, null).Skip(Math.Max(pageNo - 1, 0) * SearchPageSize).Take(SearchPageSize).Select(b => ApiBusiness(data, b));
                }
                return Find(data, bizname?.Replace("''", "'"), CatID, TspID).Skip(skipCount ?? 0).Take(takeCount ?? SearchPageSize).Select(b => ApiBusiness(data, b));
            }).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/{category}/{township}/{name}/{includeAds:int}/{skip:int}/{take:int}",
                (string category, string township, string name, int includeAds, int skip, int take) =>
                    Find(data, name.Trim(), category.Trim(), township.Trim())
                        .Where(b => includeAds != 0 || !data.Ads.Contains(b.Business_ID))
                        .Skip(skip).Take(take).Select(b => LocalBusiness(data, b))).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/news/{skip:int}/{take:int}", (int skip, int take) =>
                Newest(data.News).Skip(skip).Take(take)).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/news/{categoryID}/{skip:int}/{take:int}", (string categoryID, int skip, int take) =>
                Newest(data.News.Where(n => n.cat_id == categoryID)).Skip(skip).Take(take)).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/items/{itemID}", (string itemID) =>
                data.News.Where(n => n.item_id == itemID)).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/version", () => new { data.Version }).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/{name}/{emails}/{remark}/{platform}", (string name, string emails, string remark, string platform) =>
            {
                lock (data.Feedbacks)
                {
                    if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(remark))
                        return new { id = 0 };
                    var feedback = new Feedback(data.Feedbacks.Count + 1, name, emails.Trim(), remark, platform);
                    data.Feedbacks.Add(feedback);
                    return new { feedback.id };
                }
            }).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/ads", () =>
                data.Businesses.Where(b => data.Ads.Contains(b.Business_ID)).Select(b => new
                {
                    Advertisement_ID = b.Business_ID, b.Name, b.Name_Myanmar, Name_Myanmar3 = b.Name_Myanmar, b.Phones, b.Address, b.Emails,
                    b.Township_ID, Township = TownshipOf(data, b).Name, Point = b.Points, b.Website, b.Logo, b.PackageInfo
                })).RequireHost(Listings);

            app.MapGet("/api/keyID={key}/inactiveads", () =>
                data.InactiveAds.Select(id => new { Advertisement_ID = id })).RequireHost(Listings);

            app.MapGet("/{name}/{date}", (string name, DateTime date) =>
                data.Events.Where(e => e.event_name.Contains(name, IgnoreCase)
                    && DateTime.Parse(e.start_date, CultureInfo.InvariantCulture) <= date
                    && date <= DateTime.Parse(e.end_date, CultureInfo.InvariantCulture))).RequireHost("api.cityevents.example");

            app.MapGet("/api/latest", () => data.Forex).RequireHost("forex.cbm.gov.mm");

            return app;
        }

        /// <summary>
        /// Businesses whose name holds name, in category and township where given, best first.
        /// </summary>
        static IEnumerable<Business> Find(ListingData data, string name, string category, string township)
        {
            return data.Businesses
                .Where(b => string.IsNullOrEmpty(name) || b.Name.Contains(name, IgnoreCase) || (b.Name_Myanmar ?? "").Contains(name))
                .Where(b => string.IsNullOrEmpty(category) || b.Categories.Any(c => c.Equals(category, IgnoreCase)))
                .Where(b => string.IsNullOrEmpty(township) || b.Township_ID.Equals(township, IgnoreCase))
                .OrderByDescending(b => b.Points).ThenBy(b => b.Name);
        }

        static IEnumerable<NewsItem> Newest(IEnumerable<NewsItem> news)
        {
            return news.OrderByDescending(n => DateTime.Parse(n.created, CultureInfo.InvariantCulture));
        }

        static Township TownshipOf(ListingData data, Business b) => data.Townships.First(t => t.Township_ID == b.Township_ID);

        static List<Category> CategoriesOf(ListingData data, Business b) =>
            b.Categories.Select(id => data.Categories.First(c => c.cat_guid == id)).ToList();

        static object[] ListOf(string value, Func<string, object> item) => value == null ? new object[0] : new[] { item(value) };

        /// <summary>
        /// A business as the search answers it (BusinessApiDTO): lists for website, logo, social
        /// profiles, hours and photos.
        /// </summary>
        static object ApiBusiness(ListingData data, Business b)
        {
            var township = TownshipOf(data, b);
            var region = data.Regions.First(r => r.Region_ID == township.Region_ID);
            var categories = CategoriesOf(data, b);
            return new
            {
                b.Business_ID, b.Name, b.Name_Myanmar, Name_Myanmar3 = b.Name_Myanmar, b.Phones, b.Emails, b.Address,
                b.Township_ID, Township = township.Name, TownshipMyanmar = township.Name_Myanmar, b.Points, b.BusinessProfile,
                Website = ListOf(b.Website, url => new { Type = "Website", URL = url }),
                Logo = ListOf(b.Logo, src => new { src, title = b.Name, alt = b.Name }),
                SocialProfile = ListOf(b.Facebook, url => new { Type = "Facebook", URL = url }),
                WorkingHour = b.WorkingHour ?? new List<Hours>(),
                Photos = (b.Photos ?? new List<string>()).Select(src => new { src, title = b.Name, alt = b.Name }),
                CatName = categories[0].cat_name, CatNameMyanmar = categories[0].cat_name_mm, CatNameMyanmar3 = categories[0].cat_name_mm3,
                CatNames = string.Join(", ", categories.Select(c => c.cat_name)),
                State = region.Name, StateMyanmar = region.Name_Myanmar,
                FullAddress = b.Address + ", " + township.Name + ", " + region.Name
            };
        }

        /// <summary>
        /// A business as the older listing call answers it (BusinessesDTO): each list as one string.
        /// </summary>
        static object LocalBusiness(ListingData data, Business b)
        {
            var category = CategoriesOf(data, b)[0];
            return new
            {
                b.Business_ID, b.Name, b.Name_Myanmar, Name_Myanmar3 = b.Name_Myanmar, b.Phones, b.Emails, b.Address,
                b.Township_ID, Township = TownshipOf(data, b).Name, b.Points, b.BusinessProfile, b.Website, b.Logo,
                SocialProfile = b.Facebook, Photos = b.Photos == null ? null : string.Join(",", b.Photos),
                CatName = category.cat_name, CatNameMyanmar = category.cat_name_mm, CatNameMyanmar3 = category.cat_name_mm3
            };
        }
    }
}
