using Unity.Netcode;
using Unity.Netcode.Transports.UTP;

namespace MingoHost
{
    /// <summary>The start-up scene: the NetworkManager with its transport, and Redirect.</summary>
    public static class RedirectScreen
    {
        public static void Build(Screen s)
        {
            var manager = s.Add<NetworkManager>();
            manager.NetworkConfig.NetworkTransport = manager.gameObject.AddComponent<UnityTransport>();
            s.Add<Redirect>();
        }
    }
}
