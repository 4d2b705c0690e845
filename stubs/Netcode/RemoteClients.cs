// Stand-in for what Netcode's generated RPC code and its transport do between the server and remote
// clients, for remote clients played in this process (stand-in only). The start or a test joins a
// client's copy of a server NetworkBehaviour (the same scene object as that client's machine holds it)
// with Join. A copy is that client: IsServer false, IsClient while the client is connected; the client
// connects as soon as the server runs, and goes when its last copy is destroyed. The server does not
// spawn copies (their OnNetworkSpawn would run on the client's own NetworkManager, which is not here).
// A ServerRpc called on a copy runs on the server's behaviour, as sent by that client; a ClientRpc called
// on the server runs on the copies of each connected client it targets, and where it is called only
// when that server is also a client (a host). What crosses to the other side is sent at the end of
// the frame, as Netcode sends, and runs there (answers sent meanwhile too), after the code that sent
// it has gone on.
// Nothing generates code here, so the RPC methods of a joined type are patched (Harmony).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HarmonyLib;

namespace Unity.Netcode
{
    public static class RemoteClients
    {
        sealed class Copy { public ulong client; public NetworkBehaviour server, copy; }

        static readonly List<Copy> copies = new List<Copy>();
        static readonly HashSet<MethodInfo> patched = new HashSet<MethodInfo>();
        static Harmony harmony;

        /// <summary>Joins copy as client clientId's instance of the server's behaviour; 0 names a new
        /// client (the next free id). Returns the client id.</summary>
        public static ulong Join(NetworkBehaviour onServer, NetworkBehaviour copy, ulong clientId = 0)
        {
            copies.RemoveAll(c => !c.copy);
            NetworkManager m = NetworkManager.Singleton;
            if (clientId == 0)
                clientId = 1 + copies.Select(c => c.client).Concat(m ? m.ConnectedClientsIds : new ulong[0]).DefaultIfEmpty(0UL).Max();
            copies.Add(new Copy { client = clientId, server = onServer, copy = copy });
            harmony = harmony ?? new Harmony("stand-in.netcode.rpc");
            var prefix = new HarmonyMethod(typeof(RemoteClients).GetMethod(nameof(Deliver), BindingFlags.NonPublic | BindingFlags.Static));
            for (Type t = copy.GetType(); t != typeof(NetworkBehaviour); t = t.BaseType)
                foreach (MethodInfo rpc in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (rpc.IsDefined(typeof(RpcAttribute), true) && patched.Add(rpc)) harmony.Patch(rpc, prefix);
            ConnectWaiting();
            return clientId;
        }

        internal static bool IsCopy(NetworkBehaviour b) => copies.Exists(c => ReferenceEquals(c.copy, b));

        internal static bool CopyConnected(NetworkBehaviour b) => copies.Find(c => ReferenceEquals(c.copy, b)) is Copy c && Connected(c.client);

        static bool Connected(ulong client)
        {
            NetworkManager m = NetworkManager.Singleton;
            return m && m.IsServer && m.IsListening && m.ConnectedClientsIds.Contains(client);
        }

        /// <summary>A server that starts (or runs) has the joined clients connect.</summary>
        internal static void ConnectWaiting()
        {
            NetworkManager m = NetworkManager.Singleton;
            if (!m || !m.IsServer || !m.IsListening) return;
            foreach (ulong id in copies.Where(c => c.copy).Select(c => c.client).Distinct().ToList()) m.ConnectRemoteClient(id);
        }

        /// <summary>A copy destroyed: when it was its client's last, that client disconnects.</summary>
        internal static void Leave(NetworkBehaviour copy)
        {
            Copy left = copies.Find(c => ReferenceEquals(c.copy, copy));
            if (left == null) return;
            copies.Remove(left);
            NetworkManager m = NetworkManager.Singleton;
            if (m && !copies.Exists(c => c.client == left.client && c.copy)) m.DisconnectRemoteClient(left.client);
        }

        /// <summary>Runs before each RPC method of a joined type; false skips the call where it was made.</summary>
        static bool Deliver(object __instance, MethodBase __originalMethod, object[] __args)
        {
            var self = (NetworkBehaviour)__instance;
            Copy mine = copies.Find(c => ReferenceEquals(c.copy, self));
            if (__originalMethod.IsDefined(typeof(ServerRpcAttribute), true))
            {
                if (mine == null) return true;
                if (Connected(mine.client) && mine.server) Send(mine.server, __originalMethod.Name, mine.client, __args);
                return false;
            }
            if (mine == null && self.IsServer)
            {
                IReadOnlyList<ulong> targets = __args.OfType<ClientRpcParams>().Select(p => p.Send.TargetClientIds).FirstOrDefault();
                foreach (Copy c in copies.Where(c => ReferenceEquals(c.server, self) && c.copy && Connected(c.client)
                             && (targets == null || targets.Contains(c.client))).ToList())
                    Send(c.copy, __originalMethod.Name, 0, __args);
                return self.IsClient;
            }
            return true;
        }

        static readonly Queue<(NetworkBehaviour to, string rpc, ulong sender, object[] args)> outbox =
            new Queue<(NetworkBehaviour, string, ulong, object[])>();
        static NetworkManager sending;

        static void Send(NetworkBehaviour to, string rpc, ulong sender, object[] args)
        {
            outbox.Enqueue((to, rpc, sender, (object[])args.Clone()));
            NetworkManager m = NetworkManager.Singleton;
            if (sending || !m) return;
            sending = m;
            m.StartCoroutine(SendAtEndOfFrame());
        }

        static IEnumerator SendAtEndOfFrame()
        {
            yield return new UnityEngine.WaitForEndOfFrame();
            while (outbox.Count > 0)
            {
                var (to, rpc, sender, args) = outbox.Dequeue();
                if (to && sending) sending.InvokeRpc(to, rpc, sender, args);
            }
            sending = null;
        }
    }
}
