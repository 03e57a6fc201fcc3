/*
 * In-memory sample list of businesses with name, address and image name; nothing is loaded or
 * stored.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;

namespace IxnoZa.ViewModel
{
	public class Business
	{
		public int id { get; set; }
		public string unique_id { get; set; }
		public string name { get; set; }
		public string address { get; set; }
		public string imgname { get; set; }

		/// <summary>
		/// id and unique_id stay at their defaults, 0 and null, since only the other three are set.
		/// </summary>
		public Business(string name, string address, string imgname)
		{
			this.name = name;
			this.address = address;
			this.imgname = imgname;
		}

		/// <summary>
		/// Builds a new list on each call, so changes to one result never reach the next.
		/// </summary>
		public static List<Business> GetList() {
			return new List<Business>() {
				new Business("Diamond Star","address","galtevia_deal"),
				new Business("Great Feel Hotel","address","galtevia_event"),
				new Business("Myittar Yeik","address","galtevia_flim"),
				new Business("New Tiger Hotel","address","my_yangson_gold_rate"),
				new Business("Ocean Blue","address","galtevia_promos"),
				new Business("Okkala Hotel","address","galtevia_fuel")
			};
		} 

	}

}
