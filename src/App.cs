using Plugin.Connectivity;
using IxnoZa.Repositories;
using IxnoZa.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace IxnoZa
{
    public class App : Application
    {
        /// <summary>
        /// Set by the platform before the app starts; ImageFSView sizes its photo from it.
        /// </summary>
        public static double DisplayScreenHeight { get; set; }

        public App()
        {
            MainPage = new RootPageDetail();
        }

        /// <summary>
        /// Refreshes the local categories, which the category lists read, when online.
        /// </summary>
        protected override async void OnStart()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await new CategoryRepository().UpdateCatFromAPI();
            }
        }
    }
}
