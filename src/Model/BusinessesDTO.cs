/*
 * Flattened, SQLite-stored form of a business, kept in table BusinessesDTO and keyed by
 * Business_ID. Fields that are lists in BusinessApiDTO (Website, Logo, SocialProfile, Photos and
 * others) are single strings here. The flag properties therefore test those strings for emptiness
 * instead of inspecting list items.
 */
using Newtonsoft.Json;
using SQLite;
using IxnoZa.Helper;

namespace IxnoZa.Model
{
    [Table("BusinessesDTO")]
    public class BusinessesDTO
    {
        /// <summary>
        /// Business_ID is the primary key, so a plain insert of a second row with the same ID fails
        /// in SQLite. Changes to an existing business must go through an update.
        /// </summary>
        [PrimaryKey]
        [Column("Business_ID")]
        public int Business_ID { get; set; }

        /// <summary>
        /// MaxLength only sets the declared column size. SQLite does not enforce it, so longer text
        /// is still stored.
        /// </summary>
        [MaxLength(500)]
        [Column("Name")]
        public string Name { get; set; }

        [MaxLength(500)]
        [Column("Name_Myanmar")]
        public string Name_Myanmar { get; set; }

        [MaxLength(500)]
        [Column("Name_Myanmar3")]
        public string Name_Myanmar3 { get; set; }

        [MaxLength(500)]
        [Column("Phones")]
        public string Phones { get; set; }

        [MaxLength(1000)]
        [Column("Emails")]
        public string Emails { get; set; }

        [MaxLength(1000)]
        [Column("Address")]
        public string Address { get; set; }

        [MaxLength(36)]
        [Column("Township_ID")]
        public string Township_ID { get; set; }

        [MaxLength(255)]
        [Column("Township")]
        public string Township { get; set; }

        /// <summary>
        /// Points has no MaxLength. sqlite-net stores a decimal in a floating-point column, so
        /// exact decimal digits may not survive a round trip.
        /// </summary>
        [Column("Points")]
        public decimal Points { get; set; }

        [MaxLength(4000)]
        [Column("BusinessProfile")]
        public string BusinessProfile { get; set; }

        [MaxLength(1000)]
        [Column("Website")]
        public string Website { get; set; }

        [MaxLength(1000)]
        [Column("Logo")]
        public string Logo { get; set; }

        [MaxLength(1000)]
        [Column("SocialProfile")]
        public string SocialProfile { get; set; }

        [MaxLength(4000)]
        [Column("ProductService")]
        public string ProductService { get; set; }

        [MaxLength(4000)]
        [Column("Specialization")]
        public string Specialization { get; set; }

        [MaxLength(4000)]
        [Column("GoogleMap")]
        public string GoogleMap { get; set; }

        [MaxLength(4000)]
        [Column("WorkingHour")]
        public string WorkingHour { get; set; }

        [MaxLength(2000)]
        [Column("VideoLink")]
        public string VideoLink { get; set; }

        [MaxLength(4000)]
        [Column("Photos")]
        public string Photos { get; set; }

        [MaxLength(500)]
        [Column("CatName")]
        public string CatName { get; set; }

        [MaxLength(500)]
        [Column("CatNameMyanmar")]
        public string CatNameMyanmar { get; set; }

        [MaxLength(500)]
        [Column("CatNameMyanmar3")]
        public string CatNameMyanmar3 { get; set; }

        /// <summary>
        /// Returns the stored Logo string itself when non-empty, else the default file name. There
        /// is no list to index, unlike in BusinessApiDTO.
        /// </summary>
        public string IsDefaultLogoVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(Logo))
                {
                    return Logo;
                }
                return "guide_logo.jpg";
            }

        }

        public string IsWebSiteVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(Website))
                {
                    return "True";
                }
                return "False";
            }
        }
        /// <summary>
        /// Any non-empty SocialProfile string gives "True". There is no "FACEBOOK" search as in
        /// BusinessApiDTO, so a link to another site also counts.
        /// </summary>
        public string IsFacebookVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(SocialProfile))
                {
                    return "True";
                }
                return "False";
            }
        }

        public string IsEmailVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Emails))
                {
                    return "True";
                }
                return "False";
            }
        }
    }
}
