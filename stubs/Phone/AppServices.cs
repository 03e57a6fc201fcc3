// Stand-in for the phone platform: the services the app asks each platform for.
using System;
using System.IO;
using IxnoZa;
using IxnoZa.Contracts;
using Xamarin.Forms;

namespace Phone
{
    static class AppServices
    {
        public static void Register()
        {
            DependencyService.Register<IFileAccessHelper, FileAccessHelper>();
            DependencyService.Register<IAppVersionProvider, AppVersionProvider>();
            DependencyService.Register<IBaseUrl, BaseUrl>();
            DependencyService.Register<IFirebaseAnalytics, Analytics>();
        }
    }

    class FileAccessHelper : IFileAccessHelper
    {
        public string GetLocalFilePath(string filename) => Path.Combine(Phone.Current.DataFolder, filename);
    }

    class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion => typeof(App).Assembly.GetName().Version.ToString();
    }

    class BaseUrl : IBaseUrl
    {
        public string Get() => new Uri(AppContext.BaseDirectory).AbsoluteUri;
    }

    /// <summary>
    /// Analytics can't be reached from here: each page name is written instead.
    /// </summary>
    class Analytics : IFirebaseAnalytics
    {
        public void Track_App_Page(string PageNameToTrack) => Console.WriteLine("analytics: " + PageNameToTrack);
    }
}
