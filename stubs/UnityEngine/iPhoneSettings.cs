// Stand-in for Unity's iPhoneSettings (no device here): the network is always reachable.
namespace UnityEngine
{
    public enum iPhoneNetworkReachability { NotReachable, ReachableViaWiFiNetwork }

    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability { get { return iPhoneNetworkReachability.ReachableViaWiFiNetwork; } }
    }
}
