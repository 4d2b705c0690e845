using Unity.Netcode;
using Unity.Netcode.Transports.UTP;

namespace MingoHost
{
    /// <summary>
    /// A tablet's server finder: the NetworkManager with its transport and the discovery HUD (its
    /// RequireComponent adds the discovery). Opened where no server runs, it searches; the bingo
    /// screen's own HUD answers, from another start on this machine.
    /// </summary>
    public static class CustomNetworkDiscoveryHudScreen
    {
        public static void Build(Screen s)
        {
            var manager = s.Add<NetworkManager>();
            manager.NetworkConfig.NetworkTransport = manager.gameObject.AddComponent<UnityTransport>();
            s.Add<CustomNetworkDiscoveryHud>();
            s.Fill();
        }
    }
}
