/*
 * Shows the favourite categories in a list, lets the user filter them by typed text, and opens a
 * business list for the category they tap. The constructor logs the page view and starts the first
 * load, and each search keystroke reloads the list. Both loads put the same bilingual name into
 * each item and replace the list's ItemsSource.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxnoZa.Repositories;
using System.Collections;
using IxnoZa.Model;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFavouriteList : ContentPage
    {
        /// <summary>
        /// Shared by the first load and by every search.
        /// </summary>
        CategoryRepository catRepository = new CategoryRepository();
        public MyFavouriteList()
        {
            InitializeComponent();
            FASCall.Track_App_Page("Favourite Category List Page");
            BindCategoryList();
        }

        protected override void OnAppearing()
        {

        }

        private async void searchCategory_TextChanged(object sender, TextChangedEventArgs e)
        {
            IEnumerable<Model.Categories> categoryList = await catRepository.GetCategoryAsyncByFavouriteName(e.NewTextValue);
            List<Model.Categories> myCategoryList = new List<Model.Categories>();
            foreach (var category in categoryList)
            {
                // Name is changed on the object itself, so the name later passed to
                // BusinessListPage includes the bracketed part, e.g. "Food (Y)".
                category.Name = category.Name + " (" + category.Name_Myanmar3 + ")";
                myCategoryList.Add(category);
            }
            favouriteList.ItemsSource = myCategoryList;
        }

        /// <summary>
        /// The constructor does not await this, so the list fills in after the page is built.
        /// </summary>
        private async void BindCategoryList()
        {
            IEnumerable<Model.Categories> categoryList = await catRepository.GetFavouriteCategoryAsync();
            List<Model.Categories> myCategoryList = new List<Model.Categories>();
            foreach (var category in categoryList)
            {
                category.Name = category.Name + " (" + category.Name_Myanmar3 + ")";
                myCategoryList.Add(category);
            }
            favouriteList.ItemsSource = myCategoryList;
        }

        void categoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with null, and this check
            // keeps that second call from navigating.
            if (e.SelectedItem != null)
            {
                BusinessListPage businessListPage = new BusinessListPage((e.SelectedItem as Model.Categories).Category_ID.ToString(), (e.SelectedItem as Model.Categories).Name.ToString());
                ((ListView)sender).SelectedItem = null;
                Navigation.PushAsync(businessListPage);
            }
        }
    }
}
