/*
 * NavigationPage subclass that only forwards its root page to the base constructor.
 */
using Xamarin.Forms;

namespace IxnoZa.Controls
{
	public class SpaceNavigationPage : NavigationPage
	{
		public SpaceNavigationPage(Page root) : base(root)
		{
			
		}
	}
}
