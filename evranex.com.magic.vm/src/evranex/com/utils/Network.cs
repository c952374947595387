using System.Net.NetworkInformation;

namespace evranex.com.utils
{
    public static class Network
    {
        /// <summary>
        /// True when a network connection is up.
        /// </summary>
        public static bool IsAvailable
        {
            get { return NetworkInterface.GetIsNetworkAvailable(); }
        }
    }
}
