/*
 * Lets the user pick a category from a list loaded through CategoryRepository, with a search bar
 * that requeries by name on every text change. The initial load puts a "Choose Category" row with
 * ID "0" at the top. A search adds that row only when its text is empty or starts with "al".
 * Selecting a row writes its ID and name to static fields of CategoryPopupModel and pops this
 * page, so the choice reaches other code only through those fields.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxnoZa.Model;
using IxnoZa.Repositories;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesList : ContentPage
    {
        private CategoryRepository catRepository = new CategoryRepository();

        public CategoriesList()
        {
            InitializeComponent();
            FASCall.Track_App_Page("CategoryList Page");
            BindCategoryList();
        }

        protected override void OnAppearing()
        {
            searchBar.Focus();
        }

        private async void searchCategory_TextChanged(object sender, TextChangedEventArgs e)
        {
            var categories = (await catRepository.GetCategoryAsyncByName(e.NewTextValue)).ToList();
            if (e.NewTextValue.StartsWith("al") || e.NewTextValue.Length == 0)
            {
                categories.Insert(0, new Categories { Category_ID = "0", Name = "Choose Category", Name_Myanmar = "", Name_Myanmar3 = "" });
            }
            categoryList.ItemsSource = categories;
        }

        /// <summary>
        /// Runs from the constructor without being awaited, so the list stays empty until the
        /// repository returns.
        /// </summary>
        private async void BindCategoryList()
        {
            var categories = (await catRepository.GetAllCategoryAsync()).ToList();
            categories.Insert(0, new Categories { Category_ID = "0", Name = "Choose Category", Name_Myanmar = "", Name_Myanmar3 = "" });
            categoryList.ItemsSource = categories;
        }

        private void categoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CategoryPopupModel.selectedCategoryID = ((Categories)e.SelectedItem).Category_ID.ToString();
                CategoryPopupModel.selectedCategoryName = ((Categories)e.SelectedItem).Name.ToString();
                Navigation.PopAsync();
            }
        }
    }
}
