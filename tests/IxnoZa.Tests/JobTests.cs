using System.Linq;
using IxnoZa.Model;
using IxnoZa.Repositories;
using IxnoZa.View;
using Xamarin.Forms;
using Xunit;

namespace IxnoZa.Tests
{
    /// <summary>
    /// One test a job, driven as a user drives the app on the phone.
    /// </summary>
    [Collection("App")]
    public class JobTests
    {
        readonly AppFixture f;

        public JobTests(AppFixture fixture)
        {
            f = fixture;
        }

        int LocalCategoryCount() => f.Database().Table<Categories>().Count();

        [Fact]
        public void Start_ShowsSearchAndFillsTheLocalCategories()
        {
            var app = f.NewApp();

            Assert.IsType<Search>(AppFixture.Top(app));
            f.WaitFor(() => LocalCategoryCount() == 7, "the categories");
            Assert.DoesNotContain(f.Database().Table<Categories>(), c => c.Name == "Travel Agents");
        }

        [Fact]
        public void VersionCheck_AlertsOnlyWhenTheServiceVersionDiffers()
        {
            f.NewApp(sameVersion: true);
            f.WaitForServed("/version");
            Assert.DoesNotContain(f.Phone.Alerts, a => a.Title == "New Version Available !");

            f.NewApp(sameVersion: false);
            f.WaitFor(() => f.Phone.Alerts.Any(a => a.Title == "New Version Available !"), "the version alert");
        }

        SearchPage SearchFor(Application app, string keyword)
        {
            var search = (Search)AppFixture.Top(app);
            f.Run(() =>
            {
                search.FindByName<Entry>("entryInput").Text = keyword;
                search.FindByName<Button>("btnSearch").SendClicked();
            });
            return f.WaitForPage<SearchPage>(app);
        }

        static System.Collections.ObjectModel.ObservableCollection<BusinessApiDTO> Rows(SearchPage page) =>
            (System.Collections.ObjectModel.ObservableCollection<BusinessApiDTO>)page.BindingContext;

        [Fact]
        public void Search_FindsPagesAndReportsNoMatch()
        {
            var app = f.NewApp();
            var search = (Search)AppFixture.Top(app);
            var button = search.FindByName<Button>("btnSearch");
            Assert.False(f.Run(() => button.IsEnabled));

            var results = SearchFor(app, "a");
            var rows = Rows(results);
            f.WaitFor(() => rows.Count == 20, "the first page");
            Assert.Equal("Golden Bowl Restaurant", rows[0].Name);
            Assert.Equal("Kamayut Tsp, Yangon.", rows[0].Township);
            var list = results.FindByName<ListView>("businessList");
            f.Run(() => list.SendCellAppearing(Ui.Row(list, 19)));
            f.WaitFor(() => rows.Count == 23, "the second page");

            f.Run(() => app.MainPage.Navigation.PopAsync());
            var none = SearchFor(app, "zzz");
            f.WaitFor(() => none.FindByName<Label>("lblMsg").IsVisible, "the no-result message");

            f.Run(() => app.MainPage.Navigation.PopAsync());
            var quoted = SearchFor(app, "Aung's");
            Assert.Equal("Aung's Tailoring", f.WaitFor(() => Rows(quoted).FirstOrDefault(), "Aung's").Name);
        }

        [Fact]
        public void ChooseCategory_FiltersAndShowsTheChoiceOnSearch()
        {
            var app = f.NewApp();
            var search = (Search)AppFixture.Top(app);
            f.WaitFor(() => LocalCategoryCount() == 7, "the categories");
            f.Run(() => Ui.Tap(search.FindByName<Label>("catEntry")));
            var picker = f.WaitForPage<CategoriesList>(app);
            var list = picker.FindByName<ListView>("categoryList");
            Assert.Equal("Choose Category", f.WaitFor(() => list.ItemsSource?.Cast<Categories>().First()).Name);

            f.Run(() => picker.FindByName<SearchBar>("searchBar").Text = "caf");
            var cafes = f.WaitFor(() => list.ItemsSource.Cast<Categories>().Count() == 1 ? list.ItemsSource.Cast<Categories>().First() : null, "the filtered list");
            Assert.Equal("Cafes", cafes.Name);
            f.Run(() => list.SelectedItem = cafes);

            f.WaitForPage<Search>(app);
            Assert.Equal("Cafes", f.Run(() => search.FindByName<Label>("catEntry").Text));
            Assert.True(f.Run(() => search.FindByName<Button>("btnSearch").IsEnabled));
        }

        [Fact]
        public void ChooseTownship_FiltersFromTheServiceAndShowsTheChoiceOnSearch()
        {
            var app = f.NewApp();
            var search = (Search)AppFixture.Top(app);
            f.Run(() => Ui.Tap(search.FindByName<Label>("tspEntry")));
            var picker = f.WaitForPage<TownshipsList>(app);
            var list = picker.FindByName<ListView>("townshipList");
            var all = f.WaitFor(() => list.ItemsSource?.Cast<Township>().ToList(), "the townships");
            Assert.Equal(new[] { "Choose Township", "Kamayut" }, all.Take(2).Select(t => t.Name));
            Assert.Equal(7, all.Count);

            f.Run(() => picker.FindByName<SearchBar>("searchBar").Text = "bah");
            var bahan = f.WaitFor(() => list.ItemsSource.Cast<Township>().Count() == 1 ? list.ItemsSource.Cast<Township>().First() : null, "the filtered list");
            Assert.Equal("Bahan[ဗဟန်း]", bahan.MyanmarEnglish);
            f.Run(() => list.SelectedItem = bahan);

            f.WaitForPage<Search>(app);
            Assert.Equal("Bahan", f.Run(() => search.FindByName<Label>("tspEntry").Text));
            Assert.True(f.Run(() => search.FindByName<Button>("btnSearch").IsEnabled));
        }

        [Fact]
        public void AllCategories_ExpandStarAndOpenACategory()
        {
            var app = f.NewApp();
            f.WaitFor(() => LocalCategoryCount() == 7, "the categories");
            f.Run(() => Ui.Tap(((Search)AppFixture.Top(app)).FindByName<Label>("allCategory")));
            var page = f.WaitForPage<HeadingCategoriesList>(app);
            var list = page.FindByName<ListView>("GroupedView");
            var headings = f.WaitFor(() => list.ItemsSource?.Cast<Heading>().ToList(), "the headings");
            Assert.Equal(new[] { "Food and Drink (3)", "Services (2)", "Shopping (2)" }, headings.Select(h => h.TitleWithItemCount));
            Assert.Empty(headings[0]);

            f.Run(() => Ui.Tap(Ui.Tappable(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0).HeaderContent).Single()));
            var food = f.WaitFor(() => list.ItemsSource.Cast<Heading>().First().FirstOrDefault(), "the expanded heading");
            var row = f.Run(() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0)[0]);
            var star = (Image)Ui.Tappable(row).Single();
            f.Run(() => Ui.Tap(star));
            Assert.Equal("star_selected.png", f.Run(() => ((FileImageSource)star.Source).File));
            f.WaitFor(() => f.Database().Find<Categories>(food.Category_ID)?.Is_Favourite == 1, "the favourite");

            f.Run(() => list.SelectedItem = food);
            var businesses = f.WaitForPage<BusinessListPage>(app);
            Assert.Equal("Restaurants (စားသောက်ဆိုင်)", businesses.Title);
            f.WaitFor(() => Rows(businesses).Count == 16, "the restaurants");
        }

        [Fact]
        public void FavouriteLists_ShowsFiltersAndOpensTheStarredCategories()
        {
            var app = f.NewApp();
            f.WaitFor(() => LocalCategoryCount() == 7, "the categories");
            new CategoryRepository().ChangeStatusAsync("C1A0F3E2-0003-4A10-9C01-000000000003", 1).Wait();
            f.Run(() => Ui.Menu(app, "Favourite Lists"));
            var page = f.WaitForPage<MyFavouriteList>(app);
            var list = page.FindByName<ListView>("favouriteList");
            var cafes = f.WaitFor(() => list.ItemsSource?.Cast<Categories>().Single(), "the favourites");
            Assert.Equal("Cafes (ကော်ဖီဆိုင်)", cafes.Name);

            f.Run(() => page.FindByName<SearchBar>("searchBar").Text = "zzz");
            f.WaitFor(() => !list.ItemsSource.Cast<Categories>().Any(), "the filtered list");

            f.Run(() => list.SelectedItem = cafes);
            var businesses = f.WaitForPage<BusinessListPage>(app);
            Assert.Equal(new[] { "Sweet Moments Bakery", "Cafe Hlaing" }, f.WaitFor(() => Rows(businesses).Count == 2 ? Rows(businesses).Select(b => b.Name) : null));
        }

        [Fact]
        public void ResultRow_OpensLinksDetailsAndPhotos()
        {
            var app = f.NewApp();
            var results = SearchFor(app, "Golden");
            var business = f.WaitFor(() => Rows(results).FirstOrDefault(), "the result");
            var list = results.FindByName<ListView>("businessList");
            var links = f.Run(() => Ui.Tappable(Ui.Row(list, 0)));
            Assert.True(links.All(l => l.IsVisible));
            f.Run(() => { foreach (var link in links) Ui.Tap(link); });
            Assert.Equal(new[] { "tel:09420110011", "http://www.goldenbowl.example/", "mailto:info@goldenbowl.example?subject=&body=", "http://www.facebook.com/goldenbowl.example" },
                f.Phone.OpenedUris.Select(u => u.ToString()));

            f.Run(() => list.SelectedItem = business);
            var details = f.WaitForPage<BussinessDetailsPage>(app);
            Assert.Same(business, details.BindingContext);
            f.Run(() => Ui.Tap(Ui.Tappable(details.FindByName<StackLayout>("slPhotos")).First()));
            var photo = f.WaitForPage<ImageFSView>(app);

            var zoom = Ui.Descendants(photo).OfType<PinchToZoomContainer>().First();
            var pinch = zoom.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();
            f.Run(() =>
            {
                pinch.SendPinchStarted(zoom, new Point(0.5, 0.5));
                pinch.SendPinch(zoom, 3, new Point(0.5, 0.5));
                pinch.SendPinchEnded(zoom);
            });
            Assert.Equal(3, zoom.Content.Scale);
            f.Run(() =>
            {
                pinch.SendPinchStarted(zoom, new Point(0.5, 0.5));
                pinch.SendPinch(zoom, 0.1, new Point(0.5, 0.5));
            });
            Assert.Equal(1, zoom.Content.Scale);

            f.Run(() => app.MainPage.Navigation.PopAsync());
            f.WaitForPage<BussinessDetailsPage>(app);
            f.Run(() => details.FindByName<Button>("btnPhotos").SendClicked());
            var photos = f.WaitForPage<ImageListView>(app);
            Assert.Equal(2, photos.Items.Count);
        }
    }
}
