/*
 * A Xamarin.Forms page that collects a name, an optional email and a message, and sends them as
 * feedback. On construction it logs a page view and, if the device is offline, shows an alert and
 * then opens the Search page. While the user types, the email field shows or hides a format
 * warning. On the submit button, the click handler checks the fields in order, then Submit builds
 * a FeedbackInfo and sends it through FeedbackInfoRespository. A positive returned id leads to a
 * thank-you alert and navigation to Search.
 */
using Plugin.Connectivity;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IxnoZa.Model;
using IxnoZa.Repositories;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback : ContentPage
    {
        public Feedback()
        {
            InitializeComponent();

            // The page view is logged on every construction, before the connectivity check runs.
            FASCall.Track_App_Page("Feedback Page");

            // CheckConnection is async void and is not awaited, so the constructor returns and the
            // offline alert appears afterwards.
            CheckConnection();
        }

        async void CheckConnection()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert("Information", "Network is unavailable.\n Please check your internet connection.", "OK");
                // Navigation waits until the user dismisses the offline alert.
                goToSearchPage();
            }
        }

        void goToSearchPage()
        {
            Search SearchPageObj = new Search();
            // PushAsync is not awaited, and it stacks a new Search page each time, so this
            // Feedback page stays beneath it on the navigation stack.
            this.Navigation.PushAsync(SearchPageObj);
        }

        void BizEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The warning label is visible whenever the current text fails _emailRegex, including
            // while an address is only partly typed.
            if (Regex.IsMatch(((Entry)sender).Text, _emailRegex, RegexOptions.IgnoreCase))
            {
                lblBizEmail.IsVisible = false;
            }
            else
            {
                lblBizEmail.IsVisible = true;
            }
        }
        
        async Task Submit()
        {
            try
            {
                FeedbackInfo _Infoobj = new FeedbackInfo();
                // An empty field becomes a single space rather than null. Name and remark are
                // trimmed and have "/" replaced with "-", so " A/B " is sent as "A-B". The email
                // is only trimmed.
                if (String.IsNullOrEmpty(EntryName.Text))
                {
                    _Infoobj.name = " ";
                }
                else
                {
                    _Infoobj.name = EntryName.Text.Trim().Replace("/", "-");
                }

                if (String.IsNullOrEmpty(EntryEmail.Text))
                {
                    _Infoobj.emails = " ";
                }
                else
                {
                    _Infoobj.emails = EntryEmail.Text.Trim();
                }

                if (String.IsNullOrEmpty(EntryRemark.Text))
                {
                    _Infoobj.remark = " ";
                }
                else
                {
                    _Infoobj.remark = EntryRemark.Text.Trim().Replace("/","-");
                }

                // Any platform other than iOS, Android or "WinPhone" is reported as "UWP".
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        _Infoobj.user_platform = "iOS";
                        break;
                    case Device.Android:
                        _Infoobj.user_platform = "Android";
                        break;
                    case "WinPhone":
                        _Infoobj.user_platform = "WinPhone";
                        break;
                    default:
                        _Infoobj.user_platform = "UWP";
                        break;
                }

                FeedbackInfoRespository _FeedbackInfoRespo = new FeedbackInfoRespository();
                var _FeedbackResult = await _FeedbackInfoRespo.InsertFreeListing(_Infoobj);

                // Only an id above zero counts as success. Otherwise no message is shown, and the
                // page stays open with the entries kept.
                if (_FeedbackResult.id > 0)
                {
                    await DisplayAlert("Myanmar IxnoZa", "Thank you for your feedback !", "OK");

                    goToSearchPage();
                }
            }
            catch (Exception)
            {                
                // The click handler awaits Submit, so this rethrow reaches its catch.
                throw;
            }
        }

        async void Submit_SubmitButtonClick(object sender, EventArgs e)
        {
            // Any exception, including one rethrown from Submit, ends in the empty catch below
            // with no alert shown.
            try
            {
                // Checks run in a fixed order (name, then message, then email) and only the first
                // failure is reported.
                if (String.IsNullOrEmpty(EntryName.Text))
                {
                    await DisplayAlert("Myanmar IxnoZa", "Please enter Name !", "OK");
                }
                else if(String.IsNullOrEmpty(EntryRemark.Text))
                {
                    await DisplayAlert("Myanmar IxnoZa", "Please enter Message !", "OK");
                }
                else
                {
                    // The email is optional, so an empty field skips the format check entirely.
                    if(!String.IsNullOrEmpty(EntryEmail.Text))
                    {
                        if (Regex.IsMatch(EntryEmail.Text, _emailRegex, RegexOptions.IgnoreCase))
                        {
                            await Submit();
                        }
                        else
                        {
                            await DisplayAlert("Myanmar IxnoZa", "Email Address in invalid format!", "OK");
                        }
                    }
                    else
                    {
                        await Submit();
                    }                    
                }
            }
            catch (Exception)
            {
            }           
        }

        /// <summary>
        /// Shared by the live label check and the submit check, and always matched with IgnoreCase.
        /// </summary>
        private const string _emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
        private const string _webRegex = @"^http(s)?://([\w-]+.)+[\w-]+(/[\w- ./?%&=])?$";
        private const string _textRegex = "[^a-zA-Z0-9\\s]";
    }
}
