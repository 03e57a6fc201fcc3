// Stand-in for the app's web services: runs them on the address given with --urls.
namespace ListingService
{
    static class Program
    {
        static void Main(string[] args)
        {
            ListingServer.Create(args).Run();
        }
    }
}
