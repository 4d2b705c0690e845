// Stand-in for Netcode for GameObjects' NetworkBehaviour, NetworkObject, NetworkTransport and the RPC
// attributes and parameters (Unity.Netcode). RPC methods are plain methods here: nothing generates
// code, so an RPC runs where it is called.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Netcode
{
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        internal NetworkManager spawnedBy;

        public NetworkManager NetworkManager => NetworkManager.Singleton;
        /// <summary>A remote client's copy (see RemoteClients) is a client, not the server.</summary>
        public bool IsServer => NetworkManager && NetworkManager.IsServer && !RemoteClients.IsCopy(this);
        public bool IsClient => RemoteClients.IsCopy(this) ? RemoteClients.CopyConnected(this) : NetworkManager && NetworkManager.IsClient;
        public bool IsSpawned => !ReferenceEquals(spawnedBy, null) && spawnedBy.Holds(this);

        public virtual void OnNetworkSpawn() { }
        public virtual void OnNetworkDespawn() { }

        /// <summary>One that comes alive while the network runs (a scene loaded later) is spawned at the next frame.</summary>
        internal override void OnEnabled()
        {
            base.OnEnabled();
            NetworkManager m = NetworkManager.Singleton;
            if (m && m.IsListening && !IsSpawned)
                Player.nextFrame.Add(() =>
                {
                    if (this && gameObject.activeInHierarchy && m && m.IsListening) m.Spawn(this);
                });
        }

        internal override void DestroyComponent()
        {
            if (IsSpawned) spawnedBy.Despawn(this);
            RemoteClients.Leave(this);
            base.DestroyComponent();
        }
    }

    public class NetworkObject : MonoBehaviour { }

    /// <summary>Base of the transports Netcode can use (the project uses UnityTransport).</summary>
    public abstract class NetworkTransport : MonoBehaviour { }

    [AttributeUsage(AttributeTargets.Method)]
    public abstract class RpcAttribute : Attribute { }
    public class ServerRpcAttribute : RpcAttribute { public bool RequireOwnership = true; }
    public class ClientRpcAttribute : RpcAttribute { }

    public struct ClientRpcParams { public ClientRpcSendParams Send; }
    public struct ClientRpcSendParams { public IReadOnlyList<ulong> TargetClientIds; }
    public struct ServerRpcParams { }
}
