using System.Collections;
using System.Reflection;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MingoHost
{
    /// <summary>
    /// A tablet joined to the bingo screen it talks to (opened as well when it is not open): the
    /// tablet's network objects, a ServerBehaviour with its Messaging, are a remote client's copies of
    /// the bingo screen's (RemoteClients.Join), beside ClientStartup, ButtonRelay and the remote's
    /// MingoClient. "MingoClient" is the remote, shown and joined as it is once it is the remote;
    /// "ClientStartup" is a tablet that registers as it connects (its MingoClient hidden until MingoOn).
    /// </summary>
    public static class MingoClientScreen
    {
        public static void Build(Screen s) => Tablet(s, true);
        public static void BuildTablet(Screen s) => Tablet(s, false);

        static void Tablet(Screen s, bool remote)
        {
            // The bingo screen is the host's machine: the tablet's own scene changes do not close it.
            if (!Object.FindObjectOfType<MingoMain>()) SceneManager.Open("MingoMain", LoadSceneMode.Additive);
            Object.DontDestroyOnLoad(Object.FindObjectOfType<MingoMain>().transform.root.gameObject);
            var hostServer = Object.FindObjectOfType<ServerBehaviour>();
            var hostMessaging = Object.FindObjectOfType<MessageTest>();

            var server = s.Add<ServerBehaviour>();
            server.gameObject.AddComponent<NetworkObject>();
            var messaging = s.Add<MessageTest>("Messaging", server.transform);
            s.Add<ClientStartup>();
            s.Add<ButtonRelay>();
            var client = s.Add<MingoClient>();
            client.TextLinePrefab = s.Prefab<TextMeshProUGUI>("TextLinePrefab");
            s.Fill();
            client.gameObject.SetActive(remote);

            // The remote's controls, as its scene joins them.
            client.myDropDown.onValueChanged.AddListener(_ => client.RemoteOnChooseSource());
            client.myAdDropDown.onValueChanged.AddListener(_ => client.RemoteOnChooseAds());
            client.CardNumberInput.onValueChanged.AddListener(_ => client.RemoteCardNumberEntered());
            client.StartBtn.onClick.AddListener(client.RemoteStartPressed);
            client.PauseBtn.onClick.AddListener(client.RemotePausePressed);
            client.ResumeBtn.onClick.AddListener(client.RemoteResumePressed);
            client.CheckCardBtn.onClick.AddListener(client.RemoteCheckCardPressed);
            client.SubmitCardBtn.onClick.AddListener(client.RemoteStartCheckPressed);
            client.BingoBtn.onClick.AddListener(client.RemoteBingoPressed);
            client.ReloadListBtn.onClick.AddListener(client.ReloadListPressed);

            ulong id = RemoteClients.Join(hostServer, server);
            RemoteClients.Join(hostMessaging, messaging, id);
            if (!remote) s.Root.AddComponent<Connected>().Set(server, id);
        }

        /// <summary>Netcode's connected callback on the tablet (whose own NetworkManager is not here):
        /// once connected, the tablet's ServerBehaviour hears OnClientConnectedCallback with its id.</summary>
        class Connected : MonoBehaviour
        {
            ServerBehaviour tablet;
            ulong id;
            public void Set(ServerBehaviour t, ulong clientId) { tablet = t; id = clientId; }

            IEnumerator Start()
            {
                if (!tablet.IsClient) yield return new WaitUntil(() => tablet.IsClient);
                typeof(ServerBehaviour).GetMethod("OnClientConnectedSelf", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tablet, new object[] { id });
            }
        }
    }
}
