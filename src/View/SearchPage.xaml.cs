/*
 * Shows a paged list of businesses that match the name, category and township filters passed to
 * the constructor. The constructor stores the filters and fetches the first page through
 * BindSearchList. When the last row appears, LoadItems raises page_count and, after a two-second
 * delay, fetches the next page into the same collection. The shared isLoading flag keeps loads
 * from overlapping. The tap handlers read the business bound to the tapped image and open its
 * phone number, website, email address or Facebook profile.
 */
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using IxnoZa.Model;
using IxnoZa.Repositories;
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace IxnoZa.View
{
    public partial class SearchPage : ContentPage
    {
        private string name;
        private string categoryID;
        private string townshipID;
        private string strCategory;
        /// <summary>
        /// The only list the ListView shows: each fetched page is appended and never replaced, so
        /// earlier pages stay visible.
        /// </summary>
        private readonly ObservableCollection<BusinessApiDTO> lstBusiness = new ObservableCollection<BusinessApiDTO>();
        BusinessRepository businessRepository = new BusinessRepository();
        private int page_count;
        /// <summary>
        /// Set by LoadItems and cleared only when the delayed fetch finishes, so scrolling past the
        /// last row again while a page is pending starts no second load.
        /// </summary>
        private bool isLoading;

        public SearchPage(string name, int page, string category, string township, string catName,string tspName)
        {
            this.BindingContext = this;
            this.name = name;
            this.page_count = page;
            this.categoryID = category;
            this.townshipID = township;
            this.strCategory = catName;

            // For example, "All Categories" becomes "ALL CATEGORIES" and gets the generic title,
            // as null or empty does.
            if (string.IsNullOrEmpty(catName) || catName.ToUpper().Equals("ALL CATEGORIES"))
            {

                this.Title = "Search Result";
            }
            else
            {
                this.Title = catName;
            }
            // This replaces the page set as the binding context above, so XAML bindings resolve
            // against the business collection.
            this.BindingContext = lstBusiness;


            // This must come before BindSearchList and the ItemAppearing hookup, because both use
            // lblMsg and businessList, which come from the XAML.
            InitializeComponent();
            this.BindSearchList();
            // For example, name "cafe", a null catName and tspName "North" give "SearchBy
            // _cafe_North".
            FASCall.Track_App_Page("SearchBy " + (name == null ? "" : ("_" + name)) + (catName == null ? "" : ("_" + catName)) + (tspName == null ? "" : ("_" + tspName)));
            this.businessList.ItemAppearing += (sender, e) =>
            {

                if (isLoading || lstBusiness.Count == 0)
                    return;
                var item = e.Item;

                // This is a reference check, so a load starts only when the last business in the
                // collection appears.
                if (item == lstBusiness[lstBusiness.Count - 1])
                {
                    LoadItems();
                }
            };
        }


        private async void OnItemSelected( object sender, SelectedItemChangedEventArgs e)
        {
            await Navigation.PushModalAsync(new RootPageDetail());
        }

        private async Task BindSearchList()
        {

            
            IEnumerable<BusinessApiDTO> lst = await businessRepository.GetBusinessAsyncApi(name, categoryID, townshipID, "", page_count);
            // The empty message shows only when the first page returns nothing; an empty later
            // page simply adds no rows.
            if (lst.Count() == 0 && page_count == 0)
            {
                this.lblMsg.IsVisible = true;
            }
            foreach (BusinessApiDTO business in lst)
            {
                if (business.CatNames == null)
                {
                    business.CatNames = business.CatName;
                }
                // Township "Foo" with State "Bar" becomes "Foo Tsp, Bar.". Each object is appended
                // once, so it is formatted once.
                business.Township = business.Township + " Tsp, " + business.State + ".";
                lstBusiness.Add(business);
            }
            this.IsBusy = false;            
           
        }

         async Task LoadItems()
        {
            
                page_count++;
                isLoading = true;

                // The title is saved before "Loading" overwrites it, so the continuation below can
                // restore it.
                string title = Title;
                Title = "Loading";

                
                    // Returning false makes the timer fire once, two seconds later. The title comes
                    // back and isLoading is cleared when the fetch inside it finishes.
                    Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                    {
                        BindSearchList().ContinueWith(t =>
                        {
                            Title = title;
                            isLoading = false;
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                        return false;
                    });

              
          
        }

        public void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {

            // Only the first comma-separated number is used, with hyphens removed, so "09-123-456,
            // 01-222" dials "09123456".
            string phoneNumber = ((BusinessApiDTO)((Image)sender).BindingContext).Phones.Split(',')[0].Trim();
            phoneNumber = phoneNumber.Replace("-", "");
            Device.OpenUri(new Uri(string.Format("tel:{0}", phoneNumber)));
        }

        private void OnTapGestureRecognizerTappedWebsite(object sender, EventArgs e)
        {

            List<Website> web = ((BusinessApiDTO)((Image)sender).BindingContext).Website;
            string webSite = "";
            try
            {
                if(web != null)
                {
                    webSite = web[0].URL.Trim();
                    webSite = webSite.Replace("https://", "").Replace("http://", "");
                    webSite = webSite.Split(',')[0];
                }
                Device.OpenUri(new Uri("http://" + webSite));
                
            }
            catch (Exception)
            {
               
            }
        }

        private void OnTapGestureRecognizerTappedEmail(object sender, EventArgs e)
        {
            string email = ((BusinessApiDTO)((Image)sender).BindingContext).Emails.Trim();
            // Only the first address is used, and the subject and body are left empty.
            email = email.Split(',')[0];
            try
            {
                string subject = String.Empty;
                string body = String.Empty;
                Device.OpenUri(new Uri(string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body)));
            }
            catch (Exception)
            {
              
            }
        }

        private void OnTapGestureRecognizerTappedFacebook(object sender, EventArgs e)
        {
            List<SocialProfile> facebook = ((BusinessApiDTO)((Image)sender).BindingContext).SocialProfile;
            string webSite = "";
            try
            {
                if (facebook != null)
                {
                    webSite = facebook[0].URL.Trim();
                    webSite = webSite.Replace("https://", "").Replace("http://", "");
                    // The second pair of Replace calls removes a scheme written without slashes,
                    // so "https:fb.com/x" becomes "fb.com/x".
                    webSite = webSite.Split(',')[0].Replace("https:", "").Replace("http:", "");
                }
                Device.OpenUri(new Uri("http://" + webSite));
            }
            catch (Exception)
            {

            }
        }

        void businessList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem back to null raises this event again with null. This check
            // ignores that call, and clearing the selection lets the same row be chosen again.
            if (e.SelectedItem != null)
            {
                
                // The details page receives the current Title, which is "Loading" while a further
                // page loads.
                BussinessDetailsPage bussinessDetailsPage = new BussinessDetailsPage((BusinessApiDTO)e.SelectedItem, this.Title);
                ((ListView)sender).SelectedItem = null;
                Navigation.PushAsync(bussinessDetailsPage);
            }
        }
    }
}
