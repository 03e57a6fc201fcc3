using System;
using IxnoZa.Controls;
using Xamarin.Forms;

namespace IxnoZa.View
{
    /// <summary>
    /// The app's navigation, rooted at Search, with the menu pages as secondary toolbar items.
    /// </summary>
    public class RootPageDetail : SpaceNavigationPage
    {
        public RootPageDetail() : base(new Search())
        {
            AddMenuItem("Favourite Lists", () => new MyFavouriteList());
            AddMenuItem("Industry News", () => new News());
            AddMenuItem("Feedback", () => new Feedback());
            AddMenuItem("About Us", () => new AboutUs());
        }

        void AddMenuItem(string text, Func<Page> createPage)
        {
            RootPage.ToolbarItems.Add(new ToolbarItem(text, null, () => { Navigation.PushAsync(createPage()); }, ToolbarItemOrder.Secondary));
        }
    }
}
