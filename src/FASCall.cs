using IxnoZa.Contracts;
using Xamarin.Forms;

namespace IxnoZa
{
    /// <summary>
    /// Hands each page name to the platform's analytics.
    /// </summary>
    public static class FASCall
    {
        public static void Track_App_Page(string PageNameToTrack)
        {
            DependencyService.Get<IFirebaseAnalytics>().Track_App_Page(PageNameToTrack);
        }
    }
}
