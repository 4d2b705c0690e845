/*
 * Runs a Netcode server and a registry of connected devices. Start points the transport at all
 * local addresses and starts the server; OnNetworkSpawn subscribes server-side or client-side
 * connection callbacks and OnNetworkDespawn removes them. A connecting client sends its device
 * identifier to RegisterWithServerRPC, where the server maps it to the Netcode client ID, assigns
 * or recalls a tablet number kept in PlayerPrefs, sends that number back and pushes any nonzero
 * game state to that client alone. Disconnects drop the mapping and refresh the saved player
 * count, and Error shows a message that clears after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ServerBehaviour : NetworkBehaviour
{
    /// <summary>
    /// Device identifier to Netcode client ID, one entry per device.
    /// </summary>
    private Dictionary<string, ulong> ClientDictionary = new Dictionary<string, ulong>();

    public MingoMain mingoMain;
    int ClientCount = 0;

    public GameObject ServerStartupUI;

    [SerializeField] private CustomNetworkDiscoveryHud m_DiscoveryHud;
    UnityTransport _transport;
    public TMP_Text errorText;
    Coroutine _ClearError;
    MessageTest Messaging;
    public Button MingoBtn;

    void Start()
    {
        Messaging = GetComponentInChildren<MessageTest>();
        
        _transport = NetworkManager.Singleton.gameObject.GetComponent<UnityTransport>();

        _transport.ConnectionData.Address = "0.0.0.0";
      
        MingoBtn.gameObject.SetActive(false);
        // GetString returns an empty string for a missing key, so the button stays hidden unless
        // MingoActive is exactly "1".
        if (PlayerPrefs.GetString("MingoActive") == "1")
        {
            MingoBtn.gameObject.SetActive(true);
        }
        
        StartNetworkConnection();
    }
    
    void Update()
    {
        if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                // Ctrl+Delete erases every PlayerPrefs key, including TabletCount and the stored
                // tablet numbers, so numbering restarts at 1.
                PlayerPrefs.DeleteAll();
            }
        }
    }

    private void OnClientConnected(ulong clientID)
    {
    }

    private void OnClientDisconnected(ulong clientID)
    {
        // A client that never registered gives null and leaves the dictionary unchanged.
        string key = GetKeyFromValue(clientID);

        if (key != null)
        {
            ClientDictionary.Remove(key);
        }

        ClientCount = ClientDictionary.Count;
        PlayerPrefs.SetInt("CurrentPlayerCount", ClientCount);
    }

    private void OnClientConnectedSelf(ulong clientID)
    {
        string id = SystemInfo.deviceUniqueIdentifier;
        // Runs on the client; the device identifier lets the server recognise the same device
        // across reconnects.
        RegisterWithServerRPC(id, clientID);
    }

    private void OnClientDisconnectedSelf(ulong clientID)
    {
        AppClosed();
    }

    public override void OnNetworkDespawn()
    {
        base.OnNetworkDespawn();
        if (IsServer)
        {
            NetworkManager.Singleton.OnClientConnectedCallback -= OnClientConnected;
            NetworkManager.Singleton.OnClientDisconnectCallback -= OnClientDisconnected;
        }

        if (IsClient)
        {
            NetworkManager.Singleton.OnClientConnectedCallback -= OnClientConnectedSelf;
            NetworkManager.Singleton.OnClientDisconnectCallback -= OnClientDisconnectedSelf;
        }
    }

    public override void OnNetworkSpawn()
    {
        if (IsServer)
        {
            NetworkManager.Singleton.OnClientConnectedCallback += OnClientConnected;
            NetworkManager.Singleton.OnClientDisconnectCallback += OnClientDisconnected;
        }

        if (IsClient)
        {
            NetworkManager.Singleton.OnClientConnectedCallback += OnClientConnectedSelf;
            NetworkManager.Singleton.OnClientDisconnectCallback += OnClientDisconnectedSelf;
        }
    }

    public void StartServer()
    {
        Debug.Log("Should not be called");
        if (IsServer)
        {
            return;
        }

        StartNetworkConnection();
        ServerStartupUI.SetActive(true);
    }

    public void StartNetworkConnection()
    {
        if (IsServer)
        {
            return;
        }

        // Starts only when the NetworkManager is not already a server, so repeated calls start it
        // once.
        if (!NetworkManager.Singleton.IsServer)
        {
            NetworkManager.Singleton.StartServer();
        }
    }

    void OnApplicationQuit()
    {
        if (!IsClient)
        {
            return;
        }

        AppClosed();
    }

    void AppClosed()
    {
        NetworkManager.Singleton.Shutdown();
        m_DiscoveryHud.UndoConnection();
    }

    /// <summary>
    /// Linear scan returning the first device key mapped to the client ID, or null.
    /// </summary>
    public string GetKeyFromValue(ulong valueVar)
    {

        foreach (string key in ClientDictionary.Keys)
        {
            if (ClientDictionary[key] == valueVar)
            {
                return key;
            }
        }

        return null;
    }

    [ServerRpc(RequireOwnership = false)]
    private void RegisterWithServerRPC(string _uID, ulong clientID)
    {
        // While these three mingoMain conditions hold, the caller gets the game state and a
        // MingoOn remote command and is neither registered nor numbered.
        if (mingoMain.mingoOn && !mingoMain.remoteConnected && mingoMain.remoteOn)
        {
            if (Messaging.GameState != 0)
            {
                SetClientGameStateClientRpc(Messaging.GameState,
                    new ClientRpcParams
                        { Send = new ClientRpcSendParams { TargetClientIds = new ulong[] { clientID } } });
            }
            Messaging.SendRemoteCommand("MingoOn");
            return;
        }

        // Removing first lets Add succeed when a known device registers again under a new client
        // ID.
        if (ClientDictionary.ContainsKey(_uID))
        {
            ClientDictionary.Remove(_uID);
        }

        ClientDictionary.Add(_uID, clientID);

        ClientCount = ClientDictionary.Count;

        if (!PlayerPrefs.HasKey("Tablet" + _uID))
         {
            int tabletNumber = 0;
            if (PlayerPrefs.HasKey("TabletCount"))
            {
                tabletNumber = PlayerPrefs.GetInt("TabletCount");
            }

            // Example: with TabletCount 3 stored, a new device becomes tablet 4, TabletCount
            // becomes 4 and the client receives "1|4".
            tabletNumber += 1;
            
            PlayerPrefs.SetInt("TabletCount",tabletNumber);
            PlayerPrefs.SetInt("Tablet"+_uID,tabletNumber);
            Messaging.SendDirectMessageToClient("1|"+tabletNumber.ToString(),clientID);
            if (!PlayerPrefs.HasKey("TabletMasterList"))
            {
                PlayerPrefs.SetString("TabletMasterList",_uID);
            }
            else
            {
                // Identifiers accumulate in registration order, separated by "/".
                string list = PlayerPrefs.GetString("TabletMasterList")+"/"+_uID;
                PlayerPrefs.SetString("TabletMasterList",list);
            }
        }
        else
         {
             int tabletNumber = PlayerPrefs.GetInt("Tablet"+_uID);
             Messaging.SendDirectMessageToClient("1|"+tabletNumber.ToString(),clientID);
         }

        // A GameState of 0 is not sent; other values go only to this client through
        // TargetClientIds.
        if (Messaging.GameState != 0)
        {
            SetClientGameStateClientRpc(Messaging.GameState,
                new ClientRpcParams { Send = new ClientRpcSendParams { TargetClientIds = new ulong[] { clientID } } });
        }

        PlayerPrefs.SetInt("CurrentPlayerCount", ClientCount);
    }
    
    [ClientRpc]
    void SetClientGameStateClientRpc(int gameState, ClientRpcParams clientRpcParams = default)
    {
        Messaging.SetGameState(gameState);
    }
    
    public void Error(string message)
    {
        // A newer error cancels the pending clear, so each message gets its full four seconds.
        if (_ClearError != null)
        {
            StopCoroutine(_ClearError);
            errorText.text = "";
        }

        errorText.text = message;
        _ClearError = StartCoroutine(ClearError());
    }

    IEnumerator ClearError()
    {
        // Realtime wait, so Time.timeScale does not stretch the delay.
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";
    }
}
