/*
 * Shows a paged news list, loading page zero when the page is built and another page each time the
 * last row scrolls into view. The constructor binds the observable collection as BindingContext.
 * ItemAppearing calls LoadItems, which advances page_count and later calls BindNewsList to fetch,
 * reformat and append that page. The isLoading and page_count fields are shared by these three
 * steps. Tap and button handlers open detail or category pages from the tapped control's
 * CommandParameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxnoZa.Repositories;
using Plugin.Connectivity;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class News : ContentPage
    {
        /// <summary>
        /// Set by LoadItems and cleared only after the delayed fetch finishes; ItemAppearing does
        /// nothing while it is true.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Zero-based page index passed to GetAll; LoadItems adds one before each later fetch.
        /// </summary>
        private int page_count = 0;

        NewsRepository newsRepository = new NewsRepository();
        private readonly ObservableCollection<Model.NewsList> lstNewsList = new ObservableCollection<Model.NewsList>();

        public News()
        {
            InitializeComponent();

            FASCall.Track_App_Page("News Page");

            // Not awaited, so the constructor returns before page zero arrives; rows show up as
            // they are added to the bound collection.
            BindNewsList();
            BindingContext = lstNewsList;

            newsList.ItemAppearing += (sender, e) =>
            {

                if (isLoading || lstNewsList.Count == 0)
                {
                    return;
                }

                // Only the current last row asks for more: with 10 items, only index 9 appearing
                // calls LoadItems.
                if (e.Item == lstNewsList[lstNewsList.Count - 1])
                {
                    LoadItems();
                }
            };
        }

        private async Task LoadItems()
        {
            page_count++;
            isLoading = true;
            actLoading.IsRunning = true;

            // The fetch runs two seconds later, and isLoading stays set until it finishes so
            // repeated ItemAppearing calls for the last row do not queue more pages.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                BindNewsList().ContinueWith(t =>
                {
                    // Runs on the synchronization context captured here, so the spinner and flag
                    // change on the UI thread.
                    actLoading.IsRunning = false;
                    isLoading = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
                // Returning false stops the timer after one run.
                return false;
            });
        }

        private async Task BindNewsList()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                var data = await newsRepository.GetAll(page_count);

                // Only an empty first page shows the alert and pops this page; an empty later page
                // just ends the list.
                if (data.Count() == 0 && page_count == 0)
                {
                    await DisplayAlert("Can't Submit !", "Please check back later.", "OK");
                    await Navigation.PopAsync();
                }
                else
                {
                    foreach (var news in data)
                    {
                        DateTime dt = Convert.ToDateTime(news.created.ToString());
                        // Parses created with the current culture and rewrites it with an
                        // abbreviated month name and a 12-hour clock.
                        news.created = dt.ToString("yyyy-MMM-dd hh:mm tt");

                        news.image = "http://www." + news.image;

                        int length = news.introtext.Length;
                        // Keeps the first half, rounded down: an 11-character intro keeps 5
                        // characters before the suffix.
                        news.introtext = news.introtext.Substring(0, (length / 2)) + "... See More";

                        news.count = news.count + "  Views";


                        lstNewsList.Add(news);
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

            var label = sender as Label;
            if (label.GestureRecognizers.Count > 0)
            {

                // Uses the label's first gesture recognizer, cast to TapGestureRecognizer, and its
                // CommandParameter as a string.
                NewsDetail page = new NewsDetail((string)((TapGestureRecognizer)label.GestureRecognizers[0]).CommandParameter);
                await Navigation.PushAsync(page);


            }
        }

        async void OnTapGestureRecognizerDetailNews_Image(object sender, EventArgs e)
        {

            var image = sender as Image;
            if (image.GestureRecognizers.Count > 0)
            {

                NewsDetail page = new NewsDetail((string)((TapGestureRecognizer)image.GestureRecognizers[0]).CommandParameter);
                await Navigation.PushAsync(page);

            }
        }

        async void OnButtonClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;

            // The category page gets the button's CommandParameter as text and the button caption.
            NewsByCategory page = new NewsByCategory(button.CommandParameter.ToString(),button.Text);

            await Navigation.PushAsync(page);
        }

    }
}
