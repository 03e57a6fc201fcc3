/*
 * Drives a search form page. The constructor disables the search button, starts a version check
 * against the server, and wires taps on the category, township and all-category fields to push
 * picker pages. Whenever the page appears, OnAppearing copies the chosen ID and name from static
 * fields on CategoryPopupModel and TownshipPopupModel, or restores the placeholder text. The
 * button is enabled when a category, a township or a typed keyword is present, and pressing it
 * pushes a SearchPage with the trimmed keyword and the selections.
 */
using Plugin.Connectivity;
using System;
using IxnoZa.Contracts;
using IxnoZa.Model;
using IxnoZa.Repositories;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : ContentPage
    {
        /// <summary>
        /// The cat and township fields hold IDs and the two name fields hold display names;
        /// OnAppearing reassigns all four each time the page shows.
        /// </summary>
        string cat_selected, name_searched, township_selected, selected_cat_name;
        string selected_tsp_name = "";

        public Search()
        {
            InitializeComponent();

            FASCall.Track_App_Page("Search Page");

            // Starts disabled; OnAppearing and entryInput_Text enable it once at least one
            // criterion exists.
            this.btnSearch.IsEnabled = false;

            // Not awaited, because CheckVersion is async void, so the constructor returns before
            // the server answers.
            CheckVersion();

            //Category  
            catEntry.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { catEntry_Focused(); }) });

            //Township  
            tspEntry.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { tspEntry_Focused(); }) });

            //allCategory
            allCategory.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { allCategory_Focused(); }) });
        }

        private async void CheckUpdatedAds()
        {
            BizAdsRespository records = new BizAdsRespository();
            await records.UpdateBusinessByAPI();
        }

        private async void CheckVersion()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                VersionRepository version = new VersionRepository();
                YDVersion source = await version.GetVersion();

                var deviceVersion = DependencyService.Get<IAppVersionProvider>();
                var appUrl = "";
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        appUrl = "https://play.google.com/store/apps/details?id=com.example.app";
                        break;
                    default:
                        appUrl = "https://www.app-home.example/";
                        break;
                }

                // An empty or null server version skips the prompt entirely.
                if (!string.IsNullOrEmpty(source.Version))
                {
                    var mobileAppVersion = deviceVersion.AppVersion;
                    var serverAppVersion = source.Version;

                    // Any mismatch prompts, whether the server version is older or newer. Case and
                    // surrounding spaces are ignored, so "1.2a" matches " 1.2A " but "1.2" against
                    // "1.3" prompts.
                    if (mobileAppVersion.ToUpper().Trim() != serverAppVersion.ToUpper().Trim())
                    {
                        // The dialog runs through BeginInvokeOnMainThread; if the user confirms,
                        // the store page opens and this page is popped.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var confirm = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("New Version Available !", "Update your current version ?", "Update", "Cancel");
                            if (confirm)
                            {
                                OnBackButtonPressed();
                                Device.OpenUri(new Uri(appUrl));
                                await Navigation.PopAsync();
                            }
                        });
                    }
                }
            }
        }

        private void keywordEntry_Focused()
        {
        }

        private void entryInput_Text(object sender, TextChangedEventArgs e)
        {
            this.btnSearch.IsEnabled = false;
            // A criterion counts as set when its label differs from the placeholder text. A
            // keyword of only spaces is not empty, so it enables the button even though the search
            // then trims it to an empty string.
            if (catEntry.Text != "Choose Category" || tspEntry.Text != "Choose Township" || (!string.IsNullOrEmpty(entryInput.Text)))
            {
                this.btnSearch.IsEnabled = true;
            }
        }

        private void catEntry_Focused()
        {
            var catPopup = new CategoriesList();
            
            // The picker's result is not read here; OnAppearing reads it from CategoryPopupModel
            // when this page shows again.
            Navigation.PushAsync(catPopup);
        }

        private void tspEntry_Focused()
        {
            var tspPopup = new TownshipsList();
            
            Navigation.PushAsync(tspPopup);
        }

        private void allCategory_Focused()
        {
            var catPopup = new HeadingCategoriesList();
           
            Navigation.PushAsync(catPopup);
        }

        protected override void OnAppearing()
        {
            // An empty string marks no selection, so the label falls back to the placeholder.
            if (CategoryPopupModel.selectedCategoryID != "")
            {
                cat_selected = CategoryPopupModel.selectedCategoryID;
                selected_cat_name = CategoryPopupModel.selectedCategoryName;

                catEntry.Text = CategoryPopupModel.selectedCategoryName;
            }
            else
            {
                cat_selected = "";
                selected_cat_name = "";
                catEntry.Text = "Choose Category";
            }

            if (TownshipPopupModel.selectedTownshipID != "")
            {
                township_selected = TownshipPopupModel.selectedTownshipID;
                selected_tsp_name = TownshipPopupModel.selectedTownshipName;

                tspEntry.Text = TownshipPopupModel.selectedTownshipName;
            }
            else
            {
                township_selected = "";
                selected_tsp_name = "";
                tspEntry.Text = "Choose Township";
            }

            // Same enabling rule as entryInput_Text, checked again because the labels may have
            // changed.
            this.btnSearch.IsEnabled = false;
            if (catEntry.Text != "Choose Category" || tspEntry.Text != "Choose Township" || (!string.IsNullOrEmpty(entryInput.Text)))
            {
                this.btnSearch.IsEnabled = true;
            }
        }

        private void btnSearch_ButtonPressed(object sender, EventArgs e)
        {
            // Reset on every press, so an earlier keyword is not carried over when the box is now
            // empty.
            name_searched = string.Empty;
            if (!string.IsNullOrEmpty(entryInput.Text))
            {
                name_searched = entryInput.Text.Trim();
            }

            // Unselected category or township values reach SearchPage as empty strings, as set in
            // OnAppearing.
            SearchPage searchPage = new SearchPage(name_searched, 0, cat_selected, township_selected, selected_cat_name, selected_tsp_name);
            Navigation.PushAsync(searchPage);
        }
    }
}
