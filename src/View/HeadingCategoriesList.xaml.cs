/*
 * Shows categories grouped under headings in an expandable list, and lets the user open a
 * category's business list or toggle its favourite star. On construction it loads all categories
 * from the repository and groups them by heading title into _allCats. It then builds
 * _shownHeadings, a parallel set of copies that hold categories only for expanded headings, and
 * binds that to GroupedView. Tapping a heading flips Expanded on the master heading and rebuilds
 * the shown list. Star taps flip the image and send the new status to the repository.
 */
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

        /// <summary>
        /// Master list of every heading with all its categories; it holds the Expanded state that
        /// survives each rebuild.
        /// </summary>
        private ObservableCollection<Heading> _allCats = new ObservableCollection<Heading>();
        /// <summary>
        /// Replaced on every UpdateListContent; collapsed headings appear here empty but still
        /// carry CatCount.
        /// </summary>
        private ObservableCollection<Heading> _shownHeadings = new ObservableCollection<Heading>();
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

            // Titles are sorted, then de-duplicated, so each title yields one group: categories
            // with headings B, A, B give groups A, B.
            List<string> headingTitles = cats.OrderBy(c => c.Heading).Select(c => c.Heading).Distinct().ToList();
            _allCats = new ObservableCollection<Heading>();

            foreach (var headingTitle in headingTitles)
            {
                var headingCats = cats.Where(c => c.Heading.Equals(headingTitle)).ToList();
                // CatCount records the full number of categories for the heading.
                var heading = new Heading(headingTitle, false) {CatCount = headingCats.Count};   
               
                foreach (Categories category in headingCats)
                {
                    // Name is changed on the loaded objects themselves, so the combined "name
                    // (Name_Myanmar3)" text is what later goes to BusinessListPage.
                    category.Name += " (" + category.Name_Myanmar3 + ")";
                    heading.Add(category);
                }

                _allCats.Add(heading);
            }
            // The list is bound only after this three-second wait completes.
            await Task.Delay(3000);
            UpdateListContent();
        }

        void HeaderTapped(object sender, EventArgs args)
        {
            // The index is looked up in the displayed copies but applied to _allCats; this works
            // because UpdateListContent builds _shownHeadings in the same order as _allCats.
            int headerindex =
                _shownHeadings.IndexOf((sender as Label).BindingContext as Heading);
            _allCats[headerindex].Expanded = !_allCats[headerindex].Expanded;
            UpdateListContent();
        }

        void UpdateListContent()
        {
            _shownHeadings = new ObservableCollection<Heading>();

            foreach (Heading heading in _allCats)
            {
                // heading.Count is the number of categories added in BindCategoryList, so a
                // collapsed copy still reports how many it hides.
                var shownHeading = new Heading(heading.Title, heading.Expanded) {CatCount = heading.Count};   
                
                if (heading.Expanded)
                {
                    foreach (var category in heading)
                    {
                        shownHeading.Add(category);
                    }
                }
                this._shownHeadings.Add(shownHeading);
            }
            // A new collection is assigned each time, replacing the whole ItemsSource rather than
            // editing items in place.
            this.GroupedView.ItemsSource = _shownHeadings;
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

            // The category id comes from the first gesture recognizer's CommandParameter; without
            // one it stays empty.
            if (itemStarImage.GestureRecognizers.Count > 0)
            {
                categoryId = (string)((TapGestureRecognizer)itemStarImage.GestureRecognizers[0]).CommandParameter;
            }

            // A selected star becomes an outline with isFavourite 0; any other source becomes
            // selected with isFavourite 1.
            if (string.Equals(itemStarImageSource, "star_selected.png"))
            {
                itemStarImage.Source = "star_outline.png";
            }
            else
            {
                itemStarImage.Source = "star_selected.png";
                isFavourite = 1;
            }
            // The call is not awaited, so the image has already changed before the repository
            // write runs.
            ChangeStatus(categoryId, isFavourite);
        }

        
        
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
