// Stand-in for the Xam.Plugin.Connectivity package, which is not served here: only the member
// the app calls, CrossConnectivity.Current.IsConnected, read from the machine's network interfaces.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        /// <summary>
        /// True when an interface other than loopback is up.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            }
        }
    }
}
