// Stand-in for Netcode for GameObjects' NetworkManager, NetworkConfig and NetworkSceneManager
// (Unity.Netcode): plain and in-process. Starting sets the roles and spawns the scene's
// NetworkBehaviours; nothing crosses a network. Remote clients are simulated with
// ConnectRemoteClient / DisconnectRemoteClient, and RPCs sent by another machine with InvokeRpc, or
// played by a remote client's copies of the server's NetworkBehaviours (RemoteClients.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }

        /// <summary>As in Netcode, the manager's object survives scene loads unless this is cleared.</summary>
        public bool DontDestroy = true;

        NetworkConfig config = new NetworkConfig();
        /// <summary>The transport is the one set here or, when none is, the NetworkTransport on this object.</summary>
        public NetworkConfig NetworkConfig
        {
            get
            {
                if (config.NetworkTransport == null && gameObject) config.NetworkTransport = GetComponent<NetworkTransport>();
                return config;
            }
            set => config = value;
        }

        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsListening { get; private set; }
        /// <summary>0 on a server or host; a client started here is given id 1, as a server's first client is.</summary>
        public ulong LocalClientId { get; private set; }
        public IReadOnlyList<ulong> ConnectedClientsIds => connected;
        public NetworkSceneManager SceneManager { get; }

        public event Action<ulong> OnClientConnectedCallback;
        public event Action<ulong> OnClientDisconnectCallback;

        readonly List<ulong> connected = new List<ulong>();
        internal readonly List<NetworkBehaviour> spawned = new List<NetworkBehaviour>();

        public NetworkManager() { SceneManager = new NetworkSceneManager(this); }

        internal override void OnAwake()
        {
            if (!Singleton) Singleton = this;
            if (DontDestroy) DontDestroyOnLoad(gameObject);
            base.OnAwake();
        }

        internal override void OnEnabled()
        {
            if (!Singleton) Singleton = this;
            base.OnEnabled();
        }

        internal override void DestroyComponent()
        {
            Shutdown();
            if (Singleton == (object)this) Singleton = null;
            base.DestroyComponent();
        }

        public bool StartServer() => Begin(true, false, "server");
        public bool StartHost() => Begin(true, true, "host");
        public bool StartClient() => Begin(false, true, "client");

        bool Begin(bool server, bool client, string role)
        {
            if (IsListening)
            {
                Debug.LogWarning("[Netcode] Cannot start " + role + " while an instance is already running");
                return false;
            }
            IsServer = server;
            IsClient = client;
            IsListening = true;
            LocalClientId = server ? 0UL : 1UL;
            connected.Clear();
            if (client) connected.Add(LocalClientId);
            foreach (NetworkBehaviour b in FindObjectsOfType<NetworkBehaviour>()) Spawn(b);
            // A host is its own client 0; a client counts as connected at once (no server is simulated).
            if (client) Raise(OnClientConnectedCallback, LocalClientId);
            if (server) RemoteClients.ConnectWaiting();
            return true;
        }

        /// <summary>Despawns the scene's NetworkBehaviours (roles still set while they hear it), then clears the roles.</summary>
        public void Shutdown(bool discardMessageQueue = false)
        {
            if (!IsListening) return;
            IsListening = false;
            foreach (NetworkBehaviour b in spawned.ToList()) Despawn(b);
            IsServer = IsClient = false;
            LocalClientId = 0;
            connected.Clear();
        }

        /// <summary>Stand-in only: a remote client with this id connects to this server or host.</summary>
        public void ConnectRemoteClient(ulong clientId)
        {
            if (!IsServer || !IsListening)
            {
                Debug.LogWarning("[Netcode] Only a running server or host accepts clients");
                return;
            }
            if (connected.Contains(clientId)) return;
            connected.Add(clientId);
            Raise(OnClientConnectedCallback, clientId);
        }

        /// <summary>Stand-in only: on a server, that remote client goes away; on a client, passing
        /// LocalClientId means the server dropped this client, which then shuts down.</summary>
        public void DisconnectRemoteClient(ulong clientId)
        {
            if (!IsListening) return;
            if (IsServer)
            {
                if (clientId == LocalClientId || !connected.Remove(clientId)) return;
                Raise(OnClientDisconnectCallback, clientId);
            }
            else if (clientId == LocalClientId)
            {
                Raise(OnClientDisconnectCallback, clientId);
                Shutdown();
            }
        }

        /// <summary>Stand-in only: runs the RPC method rpcName of target as if it arrived from
        /// senderClientId. Arguments are converted to the parameter types where they convert; missing
        /// trailing ones take their defaults. An exception in the RPC is logged, as a received RPC's would be.</summary>
        public object InvokeRpc(NetworkBehaviour target, string rpcName, ulong senderClientId, params object[] args)
        {
            MethodInfo method = null;
            for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == rpcName && m.IsDefined(typeof(RpcAttribute), true));
            if (method == null) throw new MissingMethodException(target.GetType().Name, rpcName);
            ParameterInfo[] ps = method.GetParameters();
            var call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (args != null && i < args.Length)
                    call[i] = args[i] == null || pt.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], pt);
                else if (ps[i].HasDefaultValue && ps[i].DefaultValue != null)
                    call[i] = ps[i].DefaultValue;
                else
                    call[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
            }
            try { return method.Invoke(target, call); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException, target); }
            return null;
        }

        internal void Spawn(NetworkBehaviour b)
        {
            if (!b || b.IsSpawned || RemoteClients.IsCopy(b)) return;
            spawned.Add(b);
            b.spawnedBy = this;
            try { b.OnNetworkSpawn(); } catch (Exception ex) { Debug.LogException(ex, b); }
        }

        internal void Despawn(NetworkBehaviour b)
        {
            if (!Holds(b)) return;
            try { b.OnNetworkDespawn(); } catch (Exception ex) { Debug.LogException(ex, b); }
            spawned.RemoveAll(s => ReferenceEquals(s, b));
        }

        /// <summary>By reference: UnityEngine.Object equality takes all destroyed objects as equal.</summary>
        internal bool Holds(NetworkBehaviour b) => spawned.Exists(s => ReferenceEquals(s, b));

        static void Raise(Action<ulong> callback, ulong clientId)
        {
            try { callback?.Invoke(clientId); } catch (Exception ex) { Debug.LogException(ex); }
        }
    }

    public class NetworkConfig
    {
        public NetworkTransport NetworkTransport;
    }

    public enum SceneEventProgressStatus { Started, ServerOnlyAction, SceneNotLoaded }

    /// <summary>Netcode's scene manager: only a running server may load or unload; both go through
    /// UnityEngine.SceneManagement.SceneManager (the load at the next frame, like a scene event).</summary>
    public class NetworkSceneManager
    {
        readonly NetworkManager manager;
        internal NetworkSceneManager(NetworkManager manager) { this.manager = manager; }

        public SceneEventProgressStatus LoadScene(string sceneName, LoadSceneMode loadSceneMode)
        {
            if (!ServerRunning()) return SceneEventProgressStatus.ServerOnlyAction;
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, loadSceneMode);
            return SceneEventProgressStatus.Started;
        }

        public SceneEventProgressStatus UnloadScene(Scene scene)
        {
            if (!ServerRunning()) return SceneEventProgressStatus.ServerOnlyAction;
            if (!scene.IsValid() || !scene.isLoaded)
            {
                Debug.LogError("[Netcode] The scene to unload is not loaded");
                return SceneEventProgressStatus.SceneNotLoaded;
            }
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(scene);
            return SceneEventProgressStatus.Started;
        }

        bool ServerRunning()
        {
            if (manager.IsServer && manager.IsListening) return true;
            Debug.LogError("[Netcode] Only a running server can load or unload scenes through the NetworkSceneManager");
            return false;
        }
    }
}
