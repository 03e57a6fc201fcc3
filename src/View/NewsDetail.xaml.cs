/*
 * Shows one news item in a page: the constructor logs a page view and starts loading, and if the
 * device is online the item's details are fetched, their date, image path and view count are
 * reformatted, relative URLs in the body are made absolute, and the result is rendered as HTML in
 * a web view.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using IxnoZa.Repositories;
using IxnoZa.Model;
using Plugin.Connectivity;
using IxnoZa.Contracts;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetail : ContentPage
    {
        private NewsRepository newsRepository = new NewsRepository();
        private List<NewsList> newsList = new List<NewsList>();

        public NewsDetail( string item_Id)
        {
            InitializeComponent();

            FASCall.Track_App_Page("NewDetails " + item_Id);

            // The async call is not awaited, so the page appears first and fills in when the fetch
            // completes.
            bindNewsDetail(item_Id);

        }

        async void bindNewsDetail(string item_ID)
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                var result = await newsRepository.GetAllDetail(item_ID);
                // With no result, an alert is shown and the page pops itself off the navigation
                // stack.
                if (result.Count() == 0)
                {
                    await DisplayAlert("Can't get Data !", "Please check back later.", "OK");
                    await Navigation.PopAsync();
                }
                else
                {
                    // Each item overwrites Title and the web view source, so with several results
                    // the last one is displayed.
                    foreach (var item in result)
                    {
                        Title = item.item_title;

                        // Round-trips the date through the current culture, e.g. a parsed 5 March
                        // 2020 14:30 becomes "2020-Mar-05 02:30 PM".
                        DateTime translated = Convert.ToDateTime(item.created.ToString());
                        item.created = translated.ToString("yyyy-MMM-dd hh:mm tt");

                        item.image = "http://www." + item.image;
                        item.count = item.count + "  Views";

                        var replaceStart = item.fulltext.Replace("src=\"media/", "src=\"https://www.bridal-portal.example/media/");
                        // The lookahead skips hrefs that start with a scheme, so href="news/1"
                        // gets the site prefix but "mailto:" links are left alone.
                        var replaceLast = Regex.Replace(replaceStart, "a href=\"(?!\\w+:)", "a href=\"https://www.bridal-portal.example/");
                        
                        var htmlSource = new HtmlWebViewSource();
                        // Title, date, image and count are HTML-encoded; the body is inserted as
                        // raw HTML.
                        htmlSource.Html = @"<html><head><title></title><style type=""text/css"">@font-face {font-family: Pyidaungsu;src: url('Pyidaungsu.ttf')}.mmzg *{font-family: Pyidaungsu;}</style></head>" +
                                                "<body><div class=\"mmzg\"><h3>" + WebUtility.HtmlEncode(item.item_title) + "</h3><p>" + WebUtility.HtmlEncode(item.created) + "</p>" +
                                                "<p><img src=\"" + WebUtility.HtmlEncode(item.image) + "\" style='width:100%;height:250px;'></p>" +
                                                replaceLast + "" +
                                                "<p>" + WebUtility.HtmlEncode(item.count) + "</p></div></body></html>";
                        
                        // The platform base URL lets the relative Pyidaungsu.ttf font reference
                        // resolve.
                        htmlSource.BaseUrl = DependencyService.Get<IBaseUrl>().Get();

                        wv_fullText.Source = htmlSource;
                    }
                }
            }       
            else
            {
                await DisplayAlert("Information", "Network is unavailable.\n Please check your internet connection.", "OK");
            }
        }

        async void OnButtonClicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            // CommandParameter must be non-null, or ToString throws.
            NewsByCategory page = new NewsByCategory(btn.CommandParameter.ToString(), btn.Text);
            await this.Navigation.PushAsync(page);
        }
    }
}
