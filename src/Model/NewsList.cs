/*
 * One news item's fields, all held as strings, including count and created. Any numeric or date
 * use needs parsing first.
 */
namespace IxnoZa.Model
{
    public class NewsList
    {
        public string cat_id { get; set; }
        public string cat_name { get; set; }
        public string item_id { get; set; }
        public string item_title { get; set; }
        public string introtext { get; set; }
        public string count { get; set; }
        public string created { get; set; }
        public string image { get; set; }
        public string fulltext { get; set; }
    }
}
