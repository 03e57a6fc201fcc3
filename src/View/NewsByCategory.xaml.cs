/*
 * Shows a paged list of news items for one category. The constructor fetches page 0 into an
 * observable collection bound to the page. When the last item scrolls into view, the next page is
 * fetched after a two-second delay. The scroll handler and the fetch share isLoading and
 * page_count, so a new page is requested only after the previous one finishes. Each fetched item
 * is reformatted for display before it is appended, and tapping a label or image opens the detail
 * page for that item's id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

using IxnoZa.Model;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using IxnoZa.Repositories;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsByCategory : ContentPage
    {
        string category_ID;
        /// <summary>
        /// Set by LoadItems and cleared when its fetch completes; while true, further last-item
        /// appearances are ignored.
        /// </summary>
        bool isLoading;
        /// <summary>
        /// Starts at 0, so the constructor's fetch requests page 0; LoadItems increments it before
        /// each later fetch.
        /// </summary>
        int page_count;
        NewsRepository newsRepository = new NewsRepository();
        /// <summary>
        /// Only ever appended to, so each page's items follow the earlier ones in order.
        /// </summary>
        readonly ObservableCollection<NewsList> lstNewsList = new ObservableCollection<NewsList>();
        public NewsByCategory(string cat_ID, string cat_Name)
        {
            InitializeComponent();
            FASCall.Track_App_Page("NewsBy " + cat_Name);
            this.Title = cat_Name;
            category_ID = cat_ID;
            bindNewsByCategory();
            BindingContext = lstNewsList;

            newsList.ItemAppearing += (sender, e) =>
            {
                // The empty-list check also keeps the index below from becoming -1.
                if (isLoading || lstNewsList.Count == 0)
                    return;

                // A reference comparison, so only the final row appearing starts a load.
                if (e.Item == lstNewsList[lstNewsList.Count - 1])
                {
                    LoadItems();
                }
            };
        }


        async Task LoadItems()
        {
            // Incremented before the fetch because bindNewsByCategory reads page_count to choose
            // the page.
            page_count++;
            isLoading = true;
            actLoading.IsRunning = true;
            // The fetch runs once after two seconds; returning false stops the timer from
            // repeating. isLoading is cleared when the fetch finishes.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                bindNewsByCategory().ContinueWith(t =>
                {
                    actLoading.IsRunning = false;
                    isLoading = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
                return false;
            });
        }


        async Task bindNewsByCategory()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                var results = await newsRepository.GetAllByCategoryId(category_ID,page_count);
                // Only an empty first page closes the page; an empty later page just ends the list.
                if (results.Count() == 0 && page_count == 0)
                {
                    await DisplayAlert("Can't get information !", "Please check back later.", "OK");
                    await Navigation.PopAsync();
                }
                else
                {
                    foreach (var item in results)
                    {
                        var newsDate = Convert.ToDateTime(item.created.ToString());
                        // Uses a 12-hour clock with an AM/PM designator; for example, a time of
                        // 14:05 renders as "02:05 PM".
                        item.created = newsDate.ToString("yyyy-MMM-dd hh:mm tt");
                        item.image = "http://www." + item.image;
                        var introTextLength = item.introtext.Length;
                        // Keeps the first half of the text using integer division: 41 characters
                        // keep 20, and empty text becomes just "... See More".
                        item.introtext = item.introtext.Substring(0, (introTextLength / 2)) + "... See More";
                        item.count = item.count + "  Views";
                        lstNewsList.Add(item);
                    }
                }
            }
            else
            {
                await DisplayAlert("Information", "Network is unavailable.\n Please check your internet connection.", "OK");
            }

        }

        async void OnTapGestureRecognizerDetailNews(object sender, EventArgs e)
        {
            var item = sender as Label;
            if (item.GestureRecognizers.Count > 0)
            {
                // The item id is taken from the CommandParameter of the label's first gesture
                // recognizer.
                var item_id = (string)((TapGestureRecognizer)item.GestureRecognizers[0]).CommandParameter;
                NewsDetail newsDetailPage = new NewsDetail(item_id);
                Navigation.PushAsync(newsDetailPage);
            }
        }

        async void OnTapGestureRecognizerDetailNews_Image(object sender, EventArgs e)
        {
            var item = sender as Image;
            if (item.GestureRecognizers.Count > 0)
            {
                // Same lookup as the label handler, applied to a tapped image.
                var item_id = (string)((TapGestureRecognizer)item.GestureRecognizers[0]).CommandParameter;
                NewsDetail newsDetailPage = new NewsDetail(item_id);
                await Navigation.PushAsync(newsDetailPage);
            }
        }
    }
}
