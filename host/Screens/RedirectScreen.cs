using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace MingoHost
{
    /// <summary>The start-up scene: the NetworkManager with its transport, and Redirect.</summary>
    public static class RedirectScreen
    {
        public static void Build(Screen s)
        {
            Manager();
            s.Add<Redirect>();
        }

        /// <summary>A NetworkManager with its transport on a root object of its own, as Netcode wants
        /// it, so it is kept across scene loads.</summary>
        public static NetworkManager Manager()
        {
            var manager = new GameObject("NetworkManager").AddComponent<NetworkManager>();
            manager.NetworkConfig.NetworkTransport = manager.gameObject.AddComponent<UnityTransport>();
            return manager;
        }
    }
}
