/*
 * Holder class nesting DayTypes, whose values run None 0, Mon 1 through Sun 7, then Other 8.
 */
using Xamarin.Forms;

namespace IxnoZa.Helper
{
	public class CommonEnums
	{
		public CommonEnums()
		{
		}

		public enum DayTypes
		{
			None,
			Mon,
			Tue,
			Wed,
			Thu,
			Fri,
			Sat,
			Sun,
			Other
		}
	}
}
