using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using IxnoZa;
using IxnoZa.Model;
using ListingService;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace IxnoZa.Tests
{
    /// <summary>
    /// One phone and one web service for every test: the service runs in-process on a free port and
    /// the app's HTTP calls reach it through HttpClient.DefaultProxy.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public Phone.Phone Phone { get; } = new Phone.Phone();
        public WebApplication Service { get; }
        public ListingData Data { get; }
        public WebProxy Proxy { get; }
        readonly ConcurrentQueue<string> served = new ConcurrentQueue<string>();
        readonly string version;

        public AppFixture()
        {
            Service = ListingServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            Service.Use(async (context, next) => { await next(); served.Enqueue(context.Request.Path); });
            Service.StartAsync().Wait();
            Data = Service.Services.GetRequiredService<ListingData>();
            version = Data.Version;
            var address = Service.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            Proxy = new WebProxy(address);
            HttpClient.DefaultProxy = Proxy;
            App.DisplayScreenHeight = 640;
            new Thread(Phone.Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Launches the app as a fresh install would: an empty data folder and no choices made.
        /// </summary>
        public App NewApp(bool sameVersion = true)
        {
            Data.Version = sameVersion ? Phone.Invoke(() => DependencyService.Get<IxnoZa.Contracts.IAppVersionProvider>().AppVersion) : version;
            Phone.DataFolder = Path.Combine(Path.GetTempPath(), "ixnoza-tests", Guid.NewGuid().ToString());
            served.Clear();
            Phone.Alerts.Clear();
            Phone.OpenedUris.Clear();
            CategoryPopupModel.selectedCategoryID = CategoryPopupModel.selectedCategoryName = "";
            TownshipPopupModel.selectedTownshipID = TownshipPopupModel.selectedTownshipName = "";
            return Phone.Invoke(() => { var app = new App(); Phone.Start(app); return app; });
        }

        public T Run<T>(Func<T> work) => Phone.Invoke(work);

        public void Run(Action work) => Phone.Invoke(() => { work(); return true; });

        /// <summary>
        /// Waits, at most ten seconds, until probe (run on the main thread) gives a value.
        /// </summary>
        public T WaitFor<T>(Func<T> probe, string what = "the app")
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                var value = Phone.Invoke(probe);
                if (value != null && !Equals(value, false))
                    return value;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Waits until the service has answered a request whose path holds part, then lets the
        /// main thread run what came of it.
        /// </summary>
        public void WaitForServed(string part)
        {
            WaitFor(() => served.Any(p => p.Contains(part)), "a request to " + part);
            Thread.Sleep(200);
            Run(() => { });
        }

        public static Page Top(Application app)
        {
            var page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }

        public T WaitForPage<T>(Application app) where T : Page => WaitFor(() => Top(app) as T, typeof(T).Name);

        public SQLiteConnection Database() => new SQLiteConnection(Path.Combine(Phone.DataFolder, "Directory.db3"));

        /// <summary>
        /// Reads the app's local database through a connection that is closed afterwards.
        /// </summary>
        public T Read<T>(Func<SQLiteConnection, T> read)
        {
            using (var db = Database())
                return read(db);
        }

        /// <summary>
        /// Waits until the app's start has filled the local categories: the seven published ones.
        /// </summary>
        public void WaitForLocalCategories() => WaitFor(() => Read(db => db.Table<Categories>().Count() == 7), "the categories");

        public void Dispose()
        {
            Phone.Stop();
            Service.StopAsync().Wait();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}

namespace IxnoZa.Tests
{
    /// <summary>
    /// What a finger does on the screen.
    /// </summary>
    public static class Ui
    {
        public static void Tap(Xamarin.Forms.View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        public static Cell Row(ListView list, int index) => ((ITemplatedItemsView<Cell>)list).TemplatedItems[index];

        public static System.Collections.Generic.IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// The views in element that answer a tap, in order.
        /// </summary>
        public static Xamarin.Forms.View[] Tappable(Element element) =>
            Descendants(element).OfType<Xamarin.Forms.View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToArray();

        public static void Menu(Application app, string text) =>
            ((IMenuItemController)((NavigationPage)app.MainPage).RootPage.ToolbarItems.First(t => t.Text == text)).Activate();
    }
}
