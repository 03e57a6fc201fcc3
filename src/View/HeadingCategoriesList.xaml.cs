using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using IxnoZa.Model;
using IxnoZa.Repositories;
using IxnoZa.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxnoZa.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeadingCategoriesList : ContentPage
    {

        private ObservableCollection<Heading> _allCats = new ObservableCollection<Heading>();
        private ObservableCollection<Heading> _expandedHeading = new ObservableCollection<Heading>();
        private CategoryRepository catRepository = new CategoryRepository();


        public HeadingCategoriesList()
        {
            InitializeComponent();

             FASCall.Track_App_Page("HeaderCategory Page");
            BindCategoryList();
        }

        private async void BindCategoryList()
        {
            var cats = await catRepository.GetAllCategoryAsync();

            // Sorting before Distinct keeps headings in alphabetical order, and that order sets
            // the group order on screen.
            List<string> hcs = cats.OrderBy(c => c.Heading).Select(c => c.Heading).Distinct().ToList();
            _allCats = new ObservableCollection<Heading>();

            foreach (var hnstring in hcs)
            {
                var cat = cats.Where(c => c.Heading.Equals(hnstring)).ToList();
                var h = new Heading(hnstring, false) {CatCount = cat.Count};   
               
                foreach (Categories Cat in cat)
                {
                    // This appends the local-language name to Name once per load; that combined
                    // text is what the row shows and what is passed on to BusinessListPage.
                    Cat.Name += " (" + Cat.Name_Myanmar3 + ")";
                    h.Add(Cat);
                }

                _allCats.Add(h);
            }
            await Task.Delay(3000);
            UpdateListContent();
        }

        void HeaderTapped(object sender, EventArgs args)
        {
            // The index is looked up in the displayed copies but applied to _allCats; this works
            // because UpdateListContent builds _expandedHeading in the same order as _allCats.
            int headerindex =
                _expandedHeading.IndexOf((sender as Label).BindingContext as Heading);
            _allCats[headerindex].Expanded = !_allCats[headerindex].Expanded;
            UpdateListContent();
        }

        void UpdateListContent()
        {
            // The displayed headings are rebuilt as fresh copies, and only expanded ones get their
            // categories, so collapsed headings show with no rows.
            _expandedHeading = new ObservableCollection<Heading>();

            foreach (Heading hths in _allCats)
            {
                // CatCount takes the source heading's full count, so a collapsed header still
                // reports how many categories it holds.
                var hth = new Heading(hths.Title, hths.Expanded) {CatCount = hths.Count};   
                
                if (hths.Expanded)
                {
                    foreach (var Cat in hths)
                    {
                        hth.Add(Cat);
                    }
                }
                this._expandedHeading.Add(hth);
            }
            this.GroupedView.ItemsSource = _expandedHeading;
        }

        void categoryList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var page =new BusinessListPage(((Model.Categories)e.SelectedItem).Category_ID.ToString(), ((Model.Categories)e.SelectedItem).Name.ToString());

                ((ListView)sender).SelectedItem = null;
                Navigation.PushAsync(page);
            }
        }

        public void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            string categoryId = string.Empty;
            var itemStarImage = sender as Image;
            string itemStarImageSource = itemStarImage.Source as FileImageSource;
            int isFavourite = 0;

            if (itemStarImage.GestureRecognizers.Count > 0)
            {
                categoryId = (string)((TapGestureRecognizer)itemStarImage.GestureRecognizers[0]).CommandParameter;
            }

            // The star's current image decides the new state: selected becomes outline with value
            // 0, anything else becomes selected with value 1.
            if (string.Equals(itemStarImageSource, "star_selected.png"))
            {
                itemStarImage.Source = "star_outline.png";
            }
            else
            {
                itemStarImage.Source = "star_selected.png";
                isFavourite = 1;
            }
            ChangeStatus(categoryId, isFavourite);
        }

        
        
        /// <summary>
        /// Any failure while saving is swallowed, so the star can show a state that was not stored.
        /// </summary>
        private async void ChangeStatus(string cat_Id, int isFavourite)
        {
            try
            {
                await catRepository.ChangeStatusAsync(cat_Id, isFavourite);
            }
            catch (Exception)
            {
            }
        }
        
    }
}
