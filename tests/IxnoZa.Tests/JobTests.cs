/*
 * Drives the app through the shared AppFixture the way a user would. Each test calls NewApp for a
 * fresh install, finds controls by name on the page at the top of the navigation, and acts on them
 * on the phone's main thread through f.Run. It then polls with WaitFor or WaitForServed until the
 * asynchronous result appears. Result pages are read through their BindingContext collections, and
 * further pages are asked for by sending CellAppearing for the last shown row. Side effects are
 * checked in the phone's recorded alerts and opened URIs, the local SQLite database, or the
 * service's ListingData. The last two tests call repositories directly, against the service and
 * against a database filled by hand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
        /// <summary>
        /// Every test in the App collection shares one fixture, and xUnit runs a collection's tests
        /// one at a time, so no two tests drive the single phone or change the static proxy at
        /// once.
        /// </summary>
        readonly AppFixture f;

        public JobTests(AppFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void Start_ShowsSearchAndFillsTheLocalCategories()
        {
            var app = f.NewApp();

            Assert.IsType<Search>(AppFixture.Top(app));
            // Search is on top as soon as the app starts, but the local categories are filled
            // afterwards, so this polls until the table holds seven rows.
            f.WaitForLocalCategories();
            // A fresh data folder must not hold Travel Agents, the unpublished category that
            // RuleTests inserts and expects a refresh to delete.
            Assert.DoesNotContain(f.Read(db => db.Table<Categories>().ToList()), c => c.Name == "Travel Agents");
        }

        [Fact]
        public void VersionCheck_AlertsOnlyWhenTheServiceVersionDiffers()
        {
            f.NewApp(sameVersion: true);
            // With sameVersion the service's version is set to the app's own, so no alert may
            // appear. Waiting until /version has been served, plus the main-thread pass inside
            // WaitForServed, lets any alert be raised before its absence is asserted.
            f.WaitForServed("/version");
            Assert.DoesNotContain(f.Phone.Alerts, a => a.Title == "New Version Available !");

            // sameVersion false restores the version the service started with, which this test
            // expects to differ from the app's, so the alert must appear.
            f.NewApp(sameVersion: false);
            f.WaitFor(() => f.Phone.Alerts.Any(a => a.Title == "New Version Available !"), "the version alert");
        }

        /// <summary>
        /// Types the keyword, clicks Search on the main thread and waits for the SearchPage it
        /// pushes. It casts the top page to Search, so callers pop back before calling it again.
        /// </summary>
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

        /// <summary>
        /// A results page binds to the collection that paging appends to, so holding it lets a test
        /// watch Count grow.
        /// </summary>
        static ObservableCollection<BusinessApiDTO> Rows(SearchPage page) =>
            (ObservableCollection<BusinessApiDTO>)page.BindingContext;

        [Fact]
        public void Search_FindsPagesAndReportsNoMatch()
        {
            var app = f.NewApp();
            var search = (Search)AppFixture.Top(app);
            var button = search.FindByName<Button>("btnSearch");
            // Nothing has been typed or chosen yet, so the search button starts disabled.
            Assert.False(f.Run(() => button.IsEnabled));

            var results = SearchFor(app, "a");
            var rows = Rows(results);
            // The first page of results holds 20 rows.
            f.WaitFor(() => rows.Count == 20, "the first page");
            Assert.Equal("Golden Bowl Restaurant", rows[0].Name);
            Assert.Equal("Kamayut Tsp, Yangon.", rows[0].Township);
            var list = results.FindByName<ListView>("businessList");
            // Sending CellAppearing for row 19, the last row shown, asks for the next page. That
            // page adds three rows, which makes 23.
            f.Run(() => list.SendCellAppearing(Ui.Row(list, 19)));
            f.WaitFor(() => rows.Count == 23, "the second page");

            // Pops the results page so that the next SearchFor finds Search on top again.
            f.Run(() => app.MainPage.Navigation.PopAsync());
            var none = SearchFor(app, "zzz");
            // A keyword with no match shows lblMsg instead of rows.
            f.WaitFor(() => none.FindByName<Label>("lblMsg").IsVisible, "the no-result message");

            f.Run(() => app.MainPage.Navigation.PopAsync());
            // The apostrophe here and the plus sign below must reach the service as typed. A plus
            // sign left unescaped in a query string would arrive as a space.
            var quoted = SearchFor(app, "Aung's");
            Assert.Equal("Aung's Tailoring", f.WaitFor(() => Rows(quoted).FirstOrDefault(), "Aung's").Name);

            f.Run(() => app.MainPage.Navigation.PopAsync());
            var plus = SearchFor(app, "Card+Print");
            Assert.Equal("Royal Card+Print", f.WaitFor(() => Rows(plus).FirstOrDefault(), "Card+Print").Name);
        }

        [Fact]
        public void ChooseCategory_FiltersAndShowsTheChoiceOnSearch()
        {
            var app = f.NewApp();
            var search = (Search)AppFixture.Top(app);
            // The test waits for the local categories to be filled before it opens the picker.
            f.WaitForLocalCategories();
            f.Run(() => Ui.Tap(search.FindByName<Label>("catEntry")));
            var picker = f.WaitForPage<CategoriesList>(app);
            var list = picker.FindByName<ListView>("categoryList");
            // The list starts with a placeholder row named Choose Category, ahead of the real
            // categories.
            Assert.Equal("Choose Category", f.WaitFor(() => list.ItemsSource?.Cast<Categories>().First()).Name);

            f.Run(() => picker.FindByName<SearchBar>("searchBar").Text = "caf");
            // Typing caf narrows the list. The probe returns null until exactly one row is left,
            // so WaitFor keeps polling until then.
            var cafes = f.WaitFor(() => list.ItemsSource.Cast<Categories>().Count() == 1 ? list.ItemsSource.Cast<Categories>().First() : null, "the filtered list");
            Assert.Equal("Cafes", cafes.Name);
            // Selecting the row closes the picker and goes back to Search. There catEntry shows
            // the chosen name and the search button becomes enabled.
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
            // The township list comes from the service, so no local wait is needed. It starts with
            // the Choose Township placeholder and holds seven rows, the placeholder included.
            var all = f.WaitFor(() => list.ItemsSource?.Cast<Township>().ToList(), "the townships");
            Assert.Equal(new[] { "Choose Township", "Kamayut" }, all.Take(2).Select(t => t.Name));
            Assert.Equal(7, all.Count);

            f.Run(() => picker.FindByName<SearchBar>("searchBar").Text = "bah");
            var bahan = f.WaitFor(() => list.ItemsSource.Cast<Township>().Count() == 1 ? list.ItemsSource.Cast<Township>().First() : null, "the filtered list");
            // MyanmarEnglish adds a bracketed part to the English name, while Search later shows
            // only the plain Name, Bahan.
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
            f.WaitForLocalCategories();
            f.Run(() => Ui.Tap(((Search)AppFixture.Top(app)).FindByName<Label>("allCategory")));
            var page = f.WaitForPage<HeadingCategoriesList>(app);
            var list = page.FindByName<ListView>("GroupedView");
            var headings = f.WaitFor(() => list.ItemsSource?.Cast<Heading>().ToList(), "the headings");
            // Each heading title carries its item count. The headings start collapsed, so the
            // first group holds no categories yet.
            Assert.Equal(new[] { "Food and Drink (3)", "Services (2)", "Shopping (2)" }, headings.Select(h => h.TitleWithItemCount));
            Assert.Empty(headings[0]);

            // The first group's header has exactly one tappable view, and tapping it expands that
            // heading.
            f.Run(() => Ui.Tap(Ui.Tappable(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0).HeaderContent).Single()));
            var food = f.WaitFor(() => list.ItemsSource.Cast<Heading>().First().FirstOrDefault(), "the expanded heading");
            var row = f.Run(() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGroup(0)[0]);
            // Each category row has exactly one tappable view, the star image.
            var star = (Image)Ui.Tappable(row).Single();
            f.Run(() => Ui.Tap(star));
            // The tap swaps the image at once. The local Is_Favourite = 1 is written later, so the
            // database check polls.
            Assert.Equal("star_selected.png", f.Run(() => ((FileImageSource)star.Source).File));
            f.WaitFor(() => f.Read(db => db.Find<Categories>(food.Category_ID))?.Is_Favourite == 1, "the favourite");

            // Selecting the category opens its business list, titled with the category name and
            // holding 16 businesses.
            f.Run(() => list.SelectedItem = food);
            var businesses = f.WaitForPage<BusinessListPage>(app);
            Assert.Equal("Restaurants (စားသောက်ဆိုင်)", businesses.Title);
            f.WaitFor(() => Rows(businesses).Count == 16, "the restaurants");
        }

        [Fact]
        public async Task FavouriteLists_ShowsFiltersAndOpensTheStarredCategories()
        {
            var app = f.NewApp();
            f.WaitForLocalCategories();
            // Marks one category as a favourite through the repository before the page opens, so
            // the page lists exactly that one.
            await new CategoryRepository().ChangeStatusAsync("C1A0F3E2-0003-4A10-9C01-000000000003", 1);
            f.Run(() => Ui.Menu(app, "Favourite Lists"));
            var page = f.WaitForPage<MyFavouriteList>(app);
            var list = page.FindByName<ListView>("favouriteList");
            var cafes = f.WaitFor(() => list.ItemsSource?.Cast<Categories>().Single(), "the favourites");
            Assert.Equal("Cafes (ကော်ဖီဆိုင်)", cafes.Name);

            // zzz matches nothing, so the filtered list empties.
            f.Run(() => page.FindByName<SearchBar>("searchBar").Text = "zzz");
            f.WaitFor(() => !list.ItemsSource.Cast<Categories>().Any(), "the filtered list");

            // The test still holds the cafes object, and selecting it opens that category's
            // businesses.
            f.Run(() => list.SelectedItem = cafes);
            var businesses = f.WaitForPage<BusinessListPage>(app);
            // The probe returns null until both rows have arrived, so the order is compared only
            // on the complete list.
            Assert.Equal(new[] { "Sweet Moments Bakery", "Cafe Hlaing" }, f.WaitFor(() => Rows(businesses).Count == 2 ? Rows(businesses).Select(b => b.Name) : null));
        }

        [Fact]
        public void ResultRow_OpensLinksDetailsAndPhotos()
        {
            var app = f.NewApp();
            var results = SearchFor(app, "Golden");
            var business = f.WaitFor(() => Rows(results).FirstOrDefault(), "the result");
            var list = results.FindByName<ListView>("businessList");
            // Every tappable link in the first row must be visible for this business. Tapping them
            // in order makes the phone record each URI it is asked to open.
            var links = f.Run(() => Ui.Tappable(Ui.Row(list, 0)));
            Assert.True(links.All(l => l.IsVisible));
            f.Run(() => { foreach (var link in links) Ui.Tap(link); });
            // The email link adds empty subject and body parameters to the mailto URI.
            Assert.Equal(new[] { "tel:09420110011", "http://www.goldenbowl.example/", "mailto:info@goldenbowl.example?subject=&body=", "http://www.facebook.com/goldenbowl.example" },
                f.Phone.OpenedUris.Select(u => u.ToString()));

            f.Run(() => list.SelectedItem = business);
            var details = f.WaitForPage<BussinessDetailsPage>(app);
            // The details page binds to the same row object as the results list.
            Assert.Same(business, details.BindingContext);
            // Tapping the first view in slPhotos opens that photo full screen.
            f.Run(() => Ui.Tap(Ui.Tappable(details.FindByName<StackLayout>("slPhotos")).First()));
            var photo = f.WaitForPage<ImageFSView>(app);

            var zoom = Ui.Descendants(photo).OfType<PinchToZoomContainer>().First();
            var pinch = zoom.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();
            f.Run(() =>
            {
                // A pinch of 3 about the centre leaves the content scaled to 3 once the pinch
                // ends.
                pinch.SendPinchStarted(zoom, new Point(0.5, 0.5));
                pinch.SendPinch(zoom, 3, new Point(0.5, 0.5));
                pinch.SendPinchEnded(zoom);
            });
            Assert.Equal(3, zoom.Content.Scale);
            f.Run(() =>
            {
                // A second pinch by 0.1 would take the scale from 3 down to 0.3, yet it stays at
                // 1, the least the container allows. This is checked before the pinch ends.
                pinch.SendPinchStarted(zoom, new Point(0.5, 0.5));
                pinch.SendPinch(zoom, 0.1, new Point(0.5, 0.5));
            });
            Assert.Equal(1, zoom.Content.Scale);

            // Back on the details page, the Photos button opens the list of this business's two
            // photos.
            f.Run(() => app.MainPage.Navigation.PopAsync());
            f.WaitForPage<BussinessDetailsPage>(app);
            f.Run(() => details.FindByName<Button>("btnPhotos").SendClicked());
            var photos = f.WaitForPage<ImageListView>(app);
            Assert.Equal(2, photos.Items.Count);
        }

        [Fact]
        public void IndustryNews_PagesToTheEndAndOpensDetailAndCategory()
        {
            var app = f.NewApp();
            f.Run(() => Ui.Menu(app, "Industry News"));
            var page = f.WaitForPage<News>(app);
            var items = (ObservableCollection<NewsList>)page.BindingContext;
            // News comes ten items a page. The fields of the first item arrive formatted: the date
            // with month name and AM/PM, the intro text cut and followed by See More, and the view
            // count with its label.
            f.WaitFor(() => items.Count == 10, "the first page");
            Assert.Equal(("Renting a wedding dress", "2026-Nov-12 09:00 AM", "Rental shops open i... See More", "22  Views"),
                (items[0].item_title, items[0].created, items[0].introtext, items[0].count));

            var list = page.FindByName<ListView>("newsList");
            // Showing row 9 loads the second page, which brings two items, making 12.
            f.Run(() => list.SendCellAppearing(Ui.Row(list, 9)));
            f.WaitFor(() => items.Count == 12, "the second page");
            // Showing the last row asks for /news/20/10, which comes back empty. The page must
            // stay on top with no alert, unlike an empty first page, which RuleTests shows
            // alerting and closing.
            f.Run(() => list.SendCellAppearing(Ui.Row(list, 11)));
            f.WaitForServed("/news/20/10");
            Assert.Same(page, f.Run(() => AppFixture.Top(app)));
            Assert.Empty(f.Phone.Alerts);

            var row = f.Run(() => Ui.Row(list, 0));
            // The row's first tappable view opens the article, and its WebView is filled with HTML
            // built from the title, the body and the link.
            f.Run(() => Ui.Tap(Ui.Tappable(row).First()));
            var detail = f.WaitForPage<NewsDetail>(app);
            var html = f.WaitFor(() => (detail.FindByName<WebView>("wv_fullText").Source as HtmlWebViewSource)?.Html, "the article");
            Assert.Contains("<h3>Renting a wedding dress</h3>", html);
            Assert.Contains("<p>Rental shops.</p>", html);
            Assert.Contains("<a href=\"http://www.dress-rentals.example/\">", html);

            f.Run(() => app.MainPage.Navigation.PopAsync());
            f.WaitForPage<News>(app);
            // The row's button opens the news of that item's category. Its paging follows the same
            // pattern: ten items, then one more, then an empty page that must not close it.
            f.Run(() => Ui.Descendants(row).OfType<Button>().Single().SendClicked());
            var byCategory = f.WaitForPage<NewsByCategory>(app);
            Assert.Equal("Weddings", byCategory.Title);
            var weddings = (ObservableCollection<NewsList>)byCategory.BindingContext;
            f.WaitFor(() => weddings.Count == 10, "the category's news");
            var categoryList = byCategory.FindByName<ListView>("newsList");
            f.Run(() => categoryList.SendCellAppearing(Ui.Row(categoryList, 9)));
            f.WaitFor(() => weddings.Count == 11, "the category's second page");
            f.Run(() => categoryList.SendCellAppearing(Ui.Row(categoryList, 10)));
            f.WaitForServed("/news/N1/20/10");
            Assert.Same(byCategory, f.Run(() => AppFixture.Top(app)));
            // Every item on the category page belongs to category N1.
            Assert.All(weddings, n => Assert.Equal("N1", n.cat_id));
        }

        [Fact]
        public void Feedback_ChecksTheFormAndSendsIt()
        {
            var app = f.NewApp();
            f.Run(() => Ui.Menu(app, "Feedback"));
            var page = f.WaitForPage<Feedback>(app);
            // Records the service's feedback count, so the rejected submissions can be shown to
            // send nothing.
            int stored = f.Data.Feedbacks.Count;
            // Clicks Submit and waits until the latest alert carries the expected message. The
            // form is checked in order: name first, then message, then email format.
            void Submit(string alert)
            {
                f.Run(() => page.FindByName<Button>("btnSubmit").SendClicked());
                f.WaitFor(() => f.Phone.Alerts.LastOrDefault()?.Message == alert, alert);
            }

            Submit("Please enter Name !");
            f.Run(() => page.FindByName<Entry>("EntryName").Text = "Ma Ma");
            Submit("Please enter Message !");
            f.Run(() => { page.FindByName<Entry>("EntryRemark").Text = "Any florists in Bahan?"; page.FindByName<Entry>("EntryEmail").Text = "mama@"; });
            // lblBizEmail is shown while the email is malformed and hidden once it is valid.
            Assert.True(f.Run(() => page.FindByName<Label>("lblBizEmail").IsVisible));
            Submit("Email Address in invalid format!");
            Assert.Equal(stored, f.Data.Feedbacks.Count);

            f.Run(() => page.FindByName<Entry>("EntryEmail").Text = "mama@mail.example");
            Assert.False(f.Run(() => page.FindByName<Label>("lblBizEmail").IsVisible));
            Submit("Thank you for your feedback !");
            var sent = f.Data.Feedbacks.Last();
            // The service stored the fields as typed, with the platform recorded as Android. After
            // sending, the app goes back to Search.
            Assert.Equal(("Ma Ma", "mama@mail.example", "Any florists in Bahan?", "Android"), (sent.name, sent.emails, sent.remark, sent.platform));
            f.WaitForPage<Search>(app);
        }

        [Fact]
        public void AboutUs_OpensPhoneEmailAndWebsite()
        {
            var app = f.NewApp();
            f.Run(() => Ui.Menu(app, "About Us"));
            var page = f.WaitForPage<AboutUs>(app);
            f.Run(() =>
            {
                Ui.Tap(page.FindByName<Label>("lblYgnPhone"));
                Ui.Tap(page.FindByName<Label>("ygnEmail"));
                Ui.Tap(page.FindByName<Label>("lblWS"));
            });
            // Each contact label opens its own URI, and the email link adds empty subject and body
            // parameters.
            Assert.Equal(new[] { "tel:09000000001", "mailto:yangon.office@contact.example?subject=&body=", "http://www.bridal-handbook.example/" },
                f.Phone.OpenedUris.Select(u => u.ToString()));
        }

        [Fact]
        public async Task CallsNoScreenMakes_AnswerFromTheServices()
        {
            // These repository calls are not made by any screen in these tests. The app is
            // launched only so that a fresh data folder and the phone's services are in place.
            f.NewApp();
            Assert.Equal("2,100.0", (await new ExchangeRateRepository().GetLatestCER_FromAPI()).rates.USD);
            Assert.Equal(new[] { "Bridal Fair" }, (await new GalteViaRepository().GetAll("Bridal", "2026-12-14")).Select(e => e.event_name));
            // The base URL passed here does not decide where the request goes, because the
            // fixture's proxy sends every app request to the local service.
            Assert.Contains("Golden Bowl Restaurant", await new APIServiceRepository().GetSearchResultAsync("Golden", "1", "", "http://api.listings.example/api/"));
            Assert.Contains("Sweet Moments Bakery", await APIServiceRepository.basicAuthTask("Sweet", "1", "", "http://api.listings.example/api/search"));
            var bahan = await new BusinessRepository().GetBusinessFromAPI(new List<BusinessesDTO>(), "", "T02", "", 1, 0, 3);
            Assert.Equal(new[] { "Lens Story Studio", "Shwe Taung Restaurant", "Bahan Flower House" }, bahan.Select(b => b.Name));

            var ads = new BizAdsRespository();
            // A local business with ID 90 is added before the refresh. Afterwards only IDs 1 and 3
            // remain, so the refresh drops that row and saves the two the service returns, with
            // their points and township.
            using (var db = f.Database())
                db.Insert(new Businesses { Business_ID = 90, Name = "Ended advert" });
            Assert.Equal(2, await ads.UpdateBusinessByAPI());
            var saved = f.Read(db => db.Table<Businesses>().OrderBy(b => b.Business_ID).ToList());
            Assert.Equal(new[] { 1, 3 }, saved.Select(b => b.Business_ID));
            Assert.Equal(("Golden Bowl Restaurant", 95m, "T01"), (saved[0].Name, saved[0].Points, saved[0].Township_ID));
        }

        [Fact]
        public async Task LocalDirectory_QueriesTheRowsInTheDatabase()
        {
            f.NewApp();
            var businesses = new BusinessRepository();
            var townships = new TownshipRepository();
            using (var db = f.Database())
            {
                // GetYDTspAsync below returns only townships of the division with this ID, while
                // the Mandalay rows test that it leaves other divisions out.
                db.InsertAll(new[] { new Divisions { Division_ID = "DEBA42FF-8B7D-43B1-BF2C-828D8C8416F9", Name = "Yangon" }, new Divisions { Division_ID = "D2", Name = "Mandalay" } });
                db.InsertAll(new[]
                {
                    new Townships { Township_ID = "T01", Name = "Kamayut", Division_ID = "DEBA42FF-8B7D-43B1-BF2C-828D8C8416F9" },
                    new Townships { Township_ID = "T02", Name = "Bahan", Division_ID = "DEBA42FF-8B7D-43B1-BF2C-828D8C8416F9" },
                    new Townships { Township_ID = "T05", Name = "Chanayethazan", Division_ID = "D2" },
                    new Townships { Township_ID = "T06", Name = "Mahaaungmye", Division_ID = "D2" },
                });
                db.InsertAll(new[] { new Categories { Category_ID = "C1", Name = "Restaurants" }, new Categories { Category_ID = "C2", Name = "Florists" } });
                db.InsertAll(new[]
                {
                    new Businesses { Business_ID = 1, Name = "Golden Bowl", Township_ID = "T01", Points = 95 },
                    new Businesses { Business_ID = 2, Name = "Mandalay Rose", Township_ID = "T05", Points = 55 },
                    new Businesses { Business_ID = 3, Name = "Padauk", Township_ID = "T01", Points = 30 },
                });
                // Main marks a business's main category. Golden Bowl has C1 as its main category
                // and C2 as a second one.
                db.InsertAll(new[]
                {
                    new BusinessCategory { BizCat_ID = 1, Business_ID = 1, Category_ID = "C1", Main = 1 },
                    new BusinessCategory { BizCat_ID = 2, Business_ID = 2, Category_ID = "C2", Main = 1 },
                    new BusinessCategory { BizCat_ID = 3, Business_ID = 3, Category_ID = "C1", Main = 1 },
                    new BusinessCategory { BizCat_ID = 4, Business_ID = 1, Category_ID = "C2", Main = 0 },
                });
            }

            // The category ID matches regardless of case, so c1 finds C1. Township joins the
            // township name with the division name.
            var inRestaurants = (await businesses.GetBusinessAsyncByCategory("c1", 0)).ToList();
            Assert.Equal(new[] { "Golden Bowl", "Padauk" }, inRestaurants.Select(b => b.Name));
            Assert.Equal("Kamayut, Yangon", inRestaurants[0].Township);
            Assert.Equal(new[] { "Padauk" }, (await businesses.GetBusinessAsyncByCategory("C1", 0, "pad")).Select(b => b.Name));
            // GetBusinessAsync also matches a non-main category, so Golden Bowl shows up under C2.
            // The township filter below also ignores case.
            Assert.Equal(new[] { "Golden Bowl", "Mandalay Rose" }, (await businesses.GetBusinessAsync("C2", 0, "", "")).Select(b => b.Name));
            Assert.Equal(new[] { "Mandalay Rose" }, (await businesses.GetBusinessAsync("", 0, "", "t05")).Select(b => b.Name));
            Assert.Equal("Chanayethazan", (await businesses.GetBusinessAsyncByBussinessID(2)).Township);
            Assert.Equal(2, (await businesses.GetAllCategoriesByBussinessID(1)).Count);
            // The main category is the row with Main = 1, even though Golden Bowl has two
            // categories.
            Assert.Equal("Restaurants", (await businesses.GetMainCategoryByBussinessID(1)).Name);

            // The townships come sorted by name, and the name search ignores case.
            Assert.Equal(new[] { "Bahan", "Chanayethazan", "Kamayut" }, (await townships.GetAllTownshipAsync()).Select(t => t.Name));
            Assert.Equal(new[] { "Bahan", "Kamayut" }, (await townships.GetYDTspAsync()).Select(t => t.Name));
            Assert.Equal(new[] { "Kamayut" }, (await townships.GetTownshipAsyncByName("KAM")).Select(t => t.Name));
        }
    }
}
