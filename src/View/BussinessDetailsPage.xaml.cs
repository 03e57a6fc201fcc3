/*
 * Shows one business bound to the page and logs the visit by name. It opens the business's photos
 * either full screen from a tapped thumbnail or as a list.
 */
using System;
using IxnoZa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BussinessDetailsPage : ContentPage
    {
        private BusinessApiDTO business;

        public BussinessDetailsPage(BusinessApiDTO business, string title)
        {
            InitializeComponent();
            FASCall.Track_App_Page("BusinessDetails " + business.Name);
            this.business = business;
            Title = title;
            BindingContext = business;
        }

        async void Thumbnail_Tapped(object sender, EventArgs e)
        {
            // The tapped image's binding context must be a Photo, which is passed to the
            // full-screen view along with all of the business's photos.
            await Navigation.PushAsync(new ImageFSView((Photo)((Image)sender).BindingContext, business.Photos));
        }

        async void btnPhotos_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ImageListView(business.Photos));
        }
    }
}
