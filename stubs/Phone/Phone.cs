// Stand-in for the phone platform: a headless phone with one main thread. It does the platform's
// part for Xamarin.Forms (services, pages appearing and disappearing, alerts) and renders nothing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone : SynchronizationContext
    {
        public static new Phone Current { get; private set; }

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread mainThread;

        /// <summary>
        /// The phone's data folder, where the app keeps its files; a caller may give another.
        /// </summary>
        public string DataFolder
        {
            get { return dataFolder; }
            set { Directory.CreateDirectory(value); dataFolder = value; }
        }
        string dataFolder;

        public List<Uri> OpenedUris { get; } = new List<Uri>();
        public List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        /// <summary>
        /// The button every alert is answered with: false for cancel (or the only button), true
        /// for accept.
        /// </summary>
        public bool AlertAnswer { get; set; }

        public Phone()
        {
            DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxnoZa");
            Current = this;
            Device.PlatformServices = new PhonePlatformServices(this);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            AppServices.Register();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + " | " + alert.Message + " | " + string.Join(" / ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)));
                Alerts.Add(alert);
                alert.SetResult(AlertAnswer);
            });
        }

        public bool IsMainThread => Thread.CurrentThread == mainThread;

        public void Post(Action work) => queue.Add(work);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
                d(state);
            else
                Invoke(() => { d(state); return true; });
        }

        /// <summary>
        /// Runs the main thread's work in order on the calling thread until Stop.
        /// </summary>
        public void Run()
        {
            mainThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("crash: " + ex);
                }
            }
        }

        public void Stop() => queue.CompleteAdding();

        /// <summary>
        /// Runs work on the main thread and waits for its result.
        /// </summary>
        public T Invoke<T>(Func<T> work)
        {
            var done = new System.Threading.Tasks.TaskCompletionSource<T>();
            Post(() =>
            {
                try { done.SetResult(work()); }
                catch (Exception ex) { done.SetException(ex); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Shows the app's main page and sends it start, as a phone does on launch.
        /// </summary>
        public void Start(Application app)
        {
            app.PageAppearing += (sender, page) =>
            {
                if (!(page is NavigationPage))
                    Console.WriteLine("page: " + page.Title);
            };
            app.ModalPushed += (sender, e) => Show(e.Modal, PageBelow(app, e.Modal));
            app.ModalPopped += (sender, e) => Show(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage, e.Modal);
            Show(app.MainPage, null);
            app.SendStart();
        }

        static Page PageBelow(Application app, Page modal)
        {
            var stack = app.MainPage.Navigation.ModalStack.ToList();
            int index = stack.IndexOf(modal);
            return index > 0 ? stack[index - 1] : app.MainPage;
        }

        /// <summary>
        /// Puts page on top: the page it covers or replaces disappears, and page appears.
        /// </summary>
        void Show(Page page, Page hidden)
        {
            hidden?.SendDisappearing();
            Join(page);
            page.SendAppearing();
        }

        void Join(Page page)
        {
            if (page.IsPlatformEnabled)
                return;
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    Show(e.Page, stack.Count > 1 ? stack[stack.Count - 2] : null);
                };
                navigation.Popped += (sender, e) => Show(navigation.CurrentPage, e.Page);
                Join(navigation.CurrentPage);
            }
        }
    }
}
