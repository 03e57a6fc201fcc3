/*
 * Checks rules that the jobs rest on, using the same shared fixture. It covers a category refresh
 * against the service, each repository's fallback when the service can't be reached, and the news
 * screen's response to an empty list. Tests that change shared state, the static
 * HttpClient.DefaultProxy or the service's news, restore it in finally so the tests after them
 * still reach the service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using IxnoZa.Model;
using IxnoZa.Repositories;
using IxnoZa.View;
using Xunit;

namespace IxnoZa.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on.
    /// </summary>
    [Collection("App")]
    public class RuleTests
    {
        readonly AppFixture f;

        public RuleTests(AppFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public async Task CategoryRefresh_DeletesUnpublishedAndKeepsFavourites()
        {
            f.NewApp();
            f.WaitForLocalCategories();
            // Marks restaurants as a favourite and adds a category the service does not publish,
            // then refreshes. The extra row must be gone and the favourite flag must survive.
            const string restaurants = "C1A0F3E2-0001-4A10-9C01-000000000001";
            using (var db = f.Database())
                db.Insert(new Categories { Category_ID = "C1A0F3E2-0008-4A10-9C01-000000000008", Name = "Travel Agents" });
            var repository = new CategoryRepository();
            await repository.ChangeStatusAsync(restaurants, 1);

            await repository.UpdateCatFromAPI();

            var local = f.Read(db => db.Table<Categories>().ToList());
            Assert.DoesNotContain(local, c => c.Name == "Travel Agents");
            Assert.Equal(1, local.Single(c => c.Category_ID == restaurants).Is_Favourite);
        }

        [Fact]
        public async Task ServiceStopped_RepositoriesAnswerEmptyAndSayWhy()
        {
            f.NewApp();
            f.WaitForLocalCategories();
            // Points every app request at a proxy address where the test expects no answer, so
            // each call fails.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                var categories = new CategoryRepository();
                Assert.Equal(0, await categories.UpdateCatFromAPI());
                var businesses = new BusinessRepository();
                Assert.Empty(await businesses.GetBusinessAsyncApi("a", "", "", "", 0));
                var townships = new TownshipRepository();
                Assert.Empty(await townships.GetAllTownshipsAsyncApi("", ""));
                var version = new VersionRepository();
                Assert.Null((await version.GetVersion()).Version);
                var feedback = new FeedbackInfoRespository();
                Assert.Equal(0, (await feedback.InsertFreeListing(new FeedbackInfo { name = "A", emails = " ", remark = "B", user_platform = "Android" })).id);
                var ads = new BizAdsRespository();
                Assert.Equal(0, await ads.UpdateBusinessByAPI());
                var rates = new ExchangeRateRepository();
                Assert.Null((await rates.GetLatestCER_FromAPI()).rates);

                // Each repository gives an empty or zero result and records the failure in
                // StatusMessage. The failed refresh leaves the seven local categories in place.
                Assert.All(new[] { categories.StatusMessage, businesses.StatusMessage, townships.StatusMessage, version.StatusMessage, feedback.StatusMessage, ads.StatusMessage, rates.StatusMessage },
                    message => Assert.StartsWith("Failed to retrieve data.", message));
                Assert.Equal(7, f.Read(db => db.Table<Categories>().Count()));
            }
            finally
            {
                HttpClient.DefaultProxy = f.Proxy;
            }
        }

        [Fact]
        public void NewsWithNoItems_AlertsAndCloses()
        {
            var news = f.Data.News;
            // With an empty news list the first page has no items, so the app alerts and goes back
            // to Search. The original list is put back afterwards.
            f.Data.News = new List<ListingService.NewsItem>();
            try
            {
                var app = f.NewApp();
                f.Run(() => Ui.Menu(app, "Industry News"));
                f.WaitFor(() => f.Phone.Alerts.Any(a => a.Title == "Can't Submit !"), "the alert");
                f.WaitForPage<Search>(app);
            }
            finally
            {
                f.Data.News = news;
            }
        }
    }
}
