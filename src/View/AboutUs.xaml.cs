using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUs : ContentPage
    {
        public AboutUs()
        {
            InitializeComponent();
            FASCall.Track_App_Page("AboutUs Page");
            AddGestureRecognizers();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the default back handling does not
        /// also run; the pop is started without being awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PopAsync();
            return true;
        }

        void AddGestureRecognizers()
        {
            lblYgnPhone.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { PhoneCall(lblYgnPhone.Text); })
            });

            lblMdyPhone1.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { PhoneCall(lblMdyPhone1.Text); })
            });

            lblMdyPhone2.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { PhoneCall(lblMdyPhone2.Text); })
            });

            lblMdyPhone3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { PhoneCall(lblMdyPhone3.Text); })
            });

            lblWS.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => { Device.OpenUri(new Uri("http://" + lblWS.Text)); })
            });

			ygnEmail.GestureRecognizers.Add(new TapGestureRecognizer()
			{
				Command = new Command(() => { goToEmail(ygnEmail.Text); })
			});

			mdyEmail.GestureRecognizers.Add(new TapGestureRecognizer()
			{
				Command = new Command(() => { goToEmail(mdyEmail.Text); })
			});

        }

        void PhoneCall(string ph)
        {
            // Dashes are removed and outer whitespace trimmed, so "09-123-456" becomes
            // tel:09123456; spaces inside the number stay.
            string s = ph.Replace("-", "");
            s = s.Trim();
            Device.OpenUri(new Uri(string.Format("tel:{0}", s)));
        }

		/// <summary>
		/// Go to email app
		/// </summary>
		/// <param name="strEmail">Email address.</param>
		void goToEmail(string strEmail)
		{
			// Everything up to and including the first comma is dropped, so "Label,address" leaves
			// "address"; any space after the comma remains.
			if (strEmail.Contains(","))
			{
				strEmail = strEmail.Remove(0, strEmail.IndexOf(",") + 1);
			}

			// Any exception from building or opening the URI is swallowed, so a malformed address
			// fails silently instead of crashing the page.
			try
			{
				string subject = string.Empty;
				string body = string.Empty;
				// With an empty subject and body, the URI ends in "?subject=&body=".
				Device.OpenUri(new Uri(string.Format("mailto:{0}?subject={1}&body={2}", strEmail, subject, body)));

			}
			catch (Exception) { }

		}
    }
}
