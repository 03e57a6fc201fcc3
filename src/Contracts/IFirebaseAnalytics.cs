/*
 * Contract with one void method taking the page name to track.
 */
namespace IxnoZa.Contracts
{
	public interface IFirebaseAnalytics
	{
		void Track_App_Page(string PageNameToTrack);
	}
}
