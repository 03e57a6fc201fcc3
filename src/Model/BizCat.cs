/*
 * Declares the records the app keeps in a local SQLite store through sqlite-net, alongside plain
 * records with no mapping attributes. Businesses, Categories, Divisions and Townships name their
 * tables explicitly. BusinessCategory falls back to its class name. The persisted classes share ID
 * column names: Business_ID and Category_ID appear in BusinessCategory and in their own tables,
 * and Division_ID appears in both Divisions and Townships. Two get-only properties build display
 * text from stored fields without becoming columns.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;

using SQLite;

namespace IxnoZa.Model
{
	public class BizCount
	{
		public int TotalCount { get; set; }
	}


	/// <summary>
	/// Class of BusinessCategory
	/// </summary>
	public class BusinessCategory
	{
		/// <summary>
		/// With no Table attribute, sqlite-net names this table after the class, BusinessCategory;
		/// BizCat_ID is its int primary key.
		/// </summary>
		[PrimaryKey, Column("BizCat_ID")]
		public int BizCat_ID { get; set; }

		[Column("Business_ID")]
		public int Business_ID { get; set; }

		[Column("Category_ID"), MaxLength(36)]
		public string Category_ID { get; set; }

		[Column("Main")]
		public int Main { get; set; }

	}


	/// <summary>
	/// Business_ID is an int primary key here, while Categories, Divisions and Townships all use
	/// string keys.
	/// </summary>
	[Table("Businesses")]
	public class Businesses
	{
		[PrimaryKey, Column("Business_ID")]
		public int Business_ID { get; set; }

		/// <summary>
		/// MaxLength only sets the declared column type; SQLite itself does not enforce the length,
		/// so longer strings are still stored.
		/// </summary>
		[Column("Name"), MaxLength(500)]
		public string Name { get; set; }

		[Column("Name_Myanmar"), MaxLength(500)]
		public string Name_Myanmar { get; set; }

		[Column("Name_Myanmar3"), MaxLength(500)]
		public string Name_Myanmar3 { get; set; }

		[Column("Phones"), MaxLength(500)]
		public string Phones { get; set; }

		[Column("Emails"), MaxLength(1000)]
		public string Emails { get; set; }

		[Column("Address"), MaxLength(1000)]
		public string Address { get; set; }

		[Column("Township_ID"), MaxLength(36)]
		public string Township_ID { get; set; }

		[Column("Township"), MaxLength(255)]
		public string Township { get; set; }

		/// <summary>
		/// sqlite-net declares decimal properties as a float column, so Points is stored as a
		/// binary floating-point number.
		/// </summary>
		[Column("Points")]
		public decimal Points { get; set; }

		[Column("BusinessProfile"), MaxLength(4000)]
		public string BusinessProfile { get; set; }

		[Column("Website"), MaxLength(1000)]
		public string Website { get; set; }

		[Column("Logo"), MaxLength(1000)]
		public string Logo { get; set; }

		[Column("SocialProfile"), MaxLength(1000)]
		public string SocialProfile { get; set; }

		[Column("ProductService"), MaxLength(4000)]
		public string ProductService { get; set; }

		[Column("Specialization"), MaxLength(4000)]
		public string Specialization { get; set; }

		[Column("GoogleMap"), MaxLength(4000)]
		public string GoogleMap { get; set; }

		[Column("WorkingHour"), MaxLength(4000)]
		public string WorkingHour { get; set; }

		[Column("VideoLink"), MaxLength(2000)]
		public string VideoLink { get; set; }

		[Column("Photos"), MaxLength(4000)]
		public string Photos { get; set; }
	}


	[Table("Categories")]
	public class Categories
	{
		[PrimaryKey, Column("Category_ID")]
		public string Category_ID { get; set; }

		[Column("Name"), MaxLength(255)]
		public string Name { get; set; }

		[Column("Name_Myanmar"), MaxLength(500)]
		public string Name_Myanmar { get; set; }

		[Column("Name_Myanmar3"), MaxLength(500)]
		public string Name_Myanmar3 { get; set; }

		/// <summary>
		/// Only the value 1 counts as a favourite; 0, 2 or -1 all fall to the outline star in
		/// IsFavouriteVisible.
		/// </summary>
		[Column("Is_Favourite")]
		public int Is_Favourite { get; set; }

		[Column("Heading"), MaxLength(500)]
		public string Heading { get; set; }

		/// <summary>
		/// Get-only, so sqlite-net leaves it out of the table; it picks an image file name,
		/// star_selected.png for Is_Favourite 1.
		/// </summary>
		public string IsFavouriteVisible
		{
			get
			{
				return Is_Favourite == 1 ? "star_selected.png" : "star_outline.png";
			}
		}
	}


	/// <summary>
	///  start API Model here
	/// </summary>

	public class API_Category
	{
		/// <summary>
		/// No sqlite-net attributes; when deserialized with Json.NET, JSON keys match these
		/// snake_case names ignoring case by default.
		/// </summary>
		public string cat_guid { get; set; }
		public string cat_name { get; set; }
		public string cat_name_mm { get; set; }
		public string cat_name_mm3 { get; set; }
		public string Heading { get; set; }
		public int cat_published { get; set; }
	}


	/// <summary>
	/// Class of Division
	/// </summary>
	[Table("Divisions")]
	public class Divisions
	{
		[PrimaryKey, Column("Division_ID")]
		public string Division_ID { get; set; }

		[Column("Name"), MaxLength(255)]
		public string Name { get; set; }

		[Column("Name_Myanmar"), MaxLength(500)]
		public string Name_Myanmar { get; set; }

		[Column("Name_Myanmar3"), MaxLength(500)]
		public string Name_Myanmar3 { get; set; }
	}


	public class GoogleMap
	{
		public string Title { get; set; }
		public decimal Lat { get; set; }
		public decimal Lng { get; set; }
	}


	public class GalteViaEvent
	{
		public string event_id { get; set; }
		public string event_name { get; set; }
		public string category_id { get; set; }
		public string start_date { get; set; }
		public string end_date { get; set; }
		public string image { get; set; }
		public string address { get; set; }
		public string latlng { get; set; }
	}


	/// <summary>
	/// Day is a free string, not CommonEnums.DayTypes, and Open and Closed are unparsed strings.
	/// </summary>
	public class OpeningHour
	{
		public string Day { get; set; }
		public string Open { get; set; }
		public string Closed { get; set; }
		public string Remark { get; set; }
	}


	public class Photo
	{
		public string src { get; set; }
		public string title { get; set; }
		public string alt { get; set; }
	}


	public class SocialProfile
	{
		public string Type { get; set; }
		public string URL { get; set; }
	}


	public class Specialization
	{
		public string Text { get; set; }
		public string Value { get; set; }
	}


	[Table("Townships")]
	public class Townships
	{
		[PrimaryKey, Column("Township_ID")]
		public string Township_ID { get; set; }

		[Column("Name"), MaxLength(255)]
		public string Name { get; set; }
		[Column("Name_Myanmar"), MaxLength(500)]
		public string Name_Myanmar { get; set; }

		[Column("Name_Myanmar3"), MaxLength(500)]
		public string Name_Myanmar3 { get; set; }

		/// <summary>
		/// No Column attribute, so sqlite-net uses the property name Division_ID as the column
		/// name.
		/// </summary>
		public string Division_ID { get; set; }
	}


	public class Township
	{
		public string Township_ID { get; set; }
		public string Name { get; set; }

		public string Name_Myanmar { get; set; }

		public string Name_Myanmar3 { get; set; }

		/// <summary>
		/// Joins both names as Name[Name_Myanmar]: Name "North" and Name_Myanmar "N" give
		/// "North[N]"; a null part becomes empty, so a missing Myanmar name gives "North[]".
		/// </summary>
		public string MyanmarEnglish
		{
			get
			{
				return Name + "[" + Name_Myanmar + "]";
			}
		}
	}


	//Model for Video Link

	public class VideoLink
	{
		public string Type { get; set; }
		public string Url { get; set; }
	}


	public class WebsiteLink
	{
		public string Type { get; set; }
		public string Url { get; set; }
	}

}
