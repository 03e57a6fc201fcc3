// Stand-in for the app's web services (the listing, city-events and exchange-rate services): the
// sample data they answer from, read from data.json beside the service, and the feedback sent to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ListingService
{
    public record Category(string cat_guid, string cat_name, string cat_name_mm, string cat_name_mm3, string Heading, int cat_published);

    public record Region(string Region_ID, string Name, string Name_Myanmar);

    public record Township(string Township_ID, string Name, string Name_Myanmar, string Name_Myanmar3, string Region_ID);

    public record Hours(string Day, string Open, string Closed);

    public record Business(int Business_ID, string Name, string Name_Myanmar, string Phones, string Emails, string Address,
        string Township_ID, List<string> Categories, decimal Points, string BusinessProfile, string Website, string Facebook,
        string Logo, List<string> Photos, List<Hours> WorkingHour, string PackageInfo);

    public record NewsItem(string cat_id, string cat_name, string item_id, string item_title, string introtext, string count,
        string created, string image, string fulltext);

    public record CityEvent(string event_id, string event_name, string category_id, string start_date, string end_date,
        string image, string address, string latlng);

    public record Feedback(int id, string name, string emails, string remark, string platform);

    public class ListingData
    {
        public string Version { get; set; }
        public List<Category> Categories { get; set; }
        public List<Region> Regions { get; set; }
        public List<Township> Townships { get; set; }
        public List<Business> Businesses { get; set; }
        public List<int> Ads { get; set; }
        public List<int> InactiveAds { get; set; }
        public List<NewsItem> News { get; set; }
        public List<CityEvent> Events { get; set; }
        public JsonElement Forex { get; set; }
        public List<Feedback> Feedbacks { get; } = new List<Feedback>();

        public static ListingData Load(string path)
        {
            return JsonSerializer.Deserialize<ListingData>(File.ReadAllText(path));
        }
    }
}
