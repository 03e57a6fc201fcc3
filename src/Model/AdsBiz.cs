/*
 * Plain property bag for an advertised business: three name variants, contact strings, township, a
 * decimal Point and logo and package text. It has no SQLite or JSON attributes, so any mapping
 * relies on the property names as written.
 */
using Newtonsoft.Json;
using SQLite;
using IxnoZa.Helper;

namespace IxnoZa.Model
{
    public class AdsBiz
    {
        public int Advertisement_ID { get; set; }

        public string Name { get; set; }

        public string Name_Myanmar { get; set; }

        public string Name_Myanmar3 { get; set; }

        public string Phones { get; set; }

        public string Address { get; set; }

        public string Emails { get; set; }

        public string Township_ID { get; set; }

        public string Township { get; set; }

        public decimal Point { get; set; }

        public string Website { get; set; }

        public string Logo { get; set; }

        public string PackageInfo { get; set; }
    }
}
