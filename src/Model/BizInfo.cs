/*
 * Holds a business listing's details as strings. Each has a MaxLength cap and is mapped to a
 * snake_case column of the same name. The class declares no Table or PrimaryKey attribute, so
 * sqlite-net would name any table after the class and give it no key.
 */
using IxnoZa.Helper;
using SQLite;

namespace IxnoZa.Model
{
    public class BizInfo
    {
        /// <summary>
        /// MaxLength only sets the declared column size. SQLite does not enforce it, so longer text
        /// is still stored.
        /// </summary>
        [MaxLength(255)]
        [Column("business_name")]
        public string business_name { get; set; }

        [MaxLength(255)]
        [Column("business_name_mm")]
        public string business_name_mm { get; set; }

        [MaxLength(255)]
        [Column("business_name_mm3")]
        public string business_name_mm3 { get; set; }

        [MaxLength(255)]
        [Column("phones")]
        public string phones { get; set; }

        [MaxLength(255)]
        [Column("emails")]
        public string emails { get; set; }

        [MaxLength(255)]
        [Column("website")]
        public string website { get; set; }

        [MaxLength(1000)]
        [Column("address")]
        public string address { get; set; }

        [MaxLength(36)]
        [Column("township_id")]
        public string township_id { get; set; }

        [MaxLength(255)]
        [Column("township")]
        public string township { get; set; }

        [MaxLength(36)]
        [Column("category_id")]
        public string category_id { get; set; }

        [MaxLength(255)]
        [Column("category_name")]
        public string category_name { get; set; }

        [MaxLength(50)]
        [Column("postalcode")]
        public string postalcode { get; set; }

        [MaxLength(255)]
        [Column("contact_person")]
        public string contact_person { get; set; }

        [MaxLength(255)]
        [Column("contact_phones")]
        public string contact_phones { get; set; }

        [MaxLength(255)]
        [Column("contact_email")]
        public string contact_email { get; set; }

        /// <summary>
        /// user_platform is free text up to 50 characters, and nothing here restricts its values.
        /// </summary>
        [MaxLength(50)]
        [Column("user_platform")]
        public string user_platform { get; set; }

        /// <summary>
        /// sqlite-net and Newtonsoft.Json both create instances through a public parameterless
        /// constructor like this one.
        /// </summary>
        public BizInfo() { }

    }
}
