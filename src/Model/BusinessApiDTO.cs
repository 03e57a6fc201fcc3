/*
 * Shapes a business record with nested lists for websites, logos, social profiles, photos, hours
 * and more, plus read-only string flags. Each flag is computed from the first item of a list or
 * from Emails whenever it is read. None is stored, so replacing a list changes the flag at once.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace IxnoZa.Model
{
    public class BusinessApiDTO
    {
        public int Business_ID { get; set; }
        public string Name { get; set; }
        public string Name_Myanmar { get; set; }
        public string Name_Myanmar3 { get; set; }
        public string Phones { get; set; }
        public string Emails { get; set; }
        public string Address { get; set; }
        public string AddressMyanmar { get; set; }
        public string Township_ID { get; set; }
        public string Township { get; set; }
        public string TownshipMyanmar { get; set; }
        public decimal Points { get; set; }
        public string BusinessProfile { get; set; }
        public List<Website> Website { get; set; }
        public List<Logo> Logo { get; set; }
        public List<SocialProfile> SocialProfile { get; set; }

        public string ProductService { get; set; }
        public List<Specialization> Specialization { get; set; }
        public List<GoogleMap> GoogleMap { get; set; }
        public List<OpeningHour> WorkingHour { get; set; }
        public List<VideoLink> VideoLink { get; set; }
        public List<Photo> Photos { get; set; }
        public List<OtherBusinessCategory> OtherBusinessCategories { get; set; }
        public string CatName { get; set; }
        public string CatNameMyanmar { get; set; }
        public string CatNameMyanmar3 { get; set; }
        public string CatNames { get; set; }
        public string BrandNames { get; set; }
        public string State { get; set; }
        public string StateMyanmar { get; set; }


        public string FullAddress { get; set; }

        /// <summary>
        /// Yields the first logo's src, or the default file name when the list is null or empty. A
        /// first logo whose src is null yields null, not the default.
        /// </summary>
        public string IsDefaultLogoVisible
        {
            get
            {
                if (Logo != null && Logo.Count > 0)
                {
                    return Logo[0].src;
                }
                return "guide_logo.jpg";
            }
            
        }

        /// <summary>
        /// Returns text, not bool: "True" only when the first website has a non-empty URL. Later
        /// entries are never checked, so [{URL:""},{URL:"x"}] gives "False".
        /// </summary>
        public string IsWebSiteVisible
        {
            get
            {
                if (Website != null && Website.Count > 0)
                {
                    // Only the first website is checked; a null URL counts as none.
                    if (Website[0].URL?.Length > 0)
                    {
                        return "True";
                    }
                    return "False";
                }
                return "False";
            }
        }
        public string IsFacebookVisible
        {
            get
            {
                if (SocialProfile != null && SocialProfile.Count > 0)
                {

                    // Only the first social profile is checked, by a case-insensitive search for
                    // "FACEBOOK"; a null URL counts as none.
                    if (SocialProfile[0].URL?.ToUpper().Contains("FACEBOOK") == true)
                    {
                        return "True";
                    }
                    return "False";
                }
                return "False";
            }
        }

        /// <summary>
        /// Only checks that Emails is non-empty; the content is not validated, so a single space
        /// gives "True".
        /// </summary>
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
