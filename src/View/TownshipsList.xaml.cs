using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxnoZa.Model;
using IxnoZa.Repositories;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TownshipsList : ContentPage
    {
        private TownshipRepository tspRepository = new TownshipRepository();

        public TownshipsList()
        {
            InitializeComponent();
            FASCall.Track_App_Page("TownshipList Page");
            BindTownshipList("");
        }

        protected override void OnAppearing()
        {
            searchBar.Focus();
        }

        private void searchTownship_TextChanged(object sender, TextChangedEventArgs e)
        {
            BindTownshipList(e.NewTextValue);
        }

        /// <summary>
        /// Townships come from the listing service; the "Choose Township" placeholder with ID "0"
        /// leads the list while the search text is empty.
        /// </summary>
        private async void BindTownshipList(string text)
        {
            var townships = (await tspRepository.GetAllTownshipsAsyncApi(text, "")).ToList();
            if (string.IsNullOrEmpty(text))
            {
                townships.Insert(0, new Township { Township_ID = "0", Name = "Choose Township" });
            }
            townshipList.ItemsSource = townships;
        }

        /// <summary>
        /// The choice goes through static TownshipPopupModel fields, which the opening page reads
        /// once this page is popped.
        /// </summary>
        private void townshipList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                TownshipPopupModel.selectedTownshipID = ((Township)e.SelectedItem).Township_ID;
                TownshipPopupModel.selectedTownshipName = ((Township)e.SelectedItem).Name;
                Navigation.PopAsync();
            }
        }
    }
}
