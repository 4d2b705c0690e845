/*
 * Reacts to discovery results: a found server's IP, together with the port from its response,
 * becomes the UnityTransport connection data before the client starts. ConnectionMade gates a loop
 * that rebroadcasts every five seconds, and UndoConnection clears that flag after a tenth of a
 * second. Error shows messages for four seconds.
 */
using System.Collections;
using System.Net;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

/// <summary>
/// RequireComponent keeps a CustomNetworkDiscovery on the same GameObject, which Awake fetches.
/// </summary>
[RequireComponent(typeof(CustomNetworkDiscovery))]
public class CustomNetworkDiscoveryHud : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private CustomNetworkDiscovery m_Discovery;

    private NetworkManager m_NetworkManager;

    [HideInInspector]
    public bool ConnectionMade;

    public GameObject PlayerNumber;
    public GameObject ServerStartupUI;
    public GameObject ClientStartupUI;
    public TMP_Text errorText;
    Coroutine _ClearError;

    private void Awake()
    {
        m_Discovery = GetComponent<CustomNetworkDiscovery>();
        m_NetworkManager = NetworkManager.Singleton;
    }

    public void OnServerFound(IPEndPoint sender, DiscoveryResponseData response)
    {
        ((UnityTransport)m_NetworkManager.NetworkConfig.NetworkTransport).SetConnectionData(sender.Address.ToString(), response.Port);
        m_NetworkManager.StartClient();
    }

    public void UndoConnection()
    {
        StartCoroutine(UnConnect());
    }

    IEnumerator UnConnect()
    {
        yield return new WaitForSeconds(0.1f);
        ConnectionMade = false;
    }

    IEnumerator ReconnectDelay()
    {
        // The flag is checked only after each broadcast, so a connection made during the wait
        // still gets one more broadcast before the loop stops.
        while(!ConnectionMade)
        {
            yield return new WaitForSeconds(5);
            m_Discovery.ClientBroadcast(new DiscoveryBroadcastData());
            Error("Rechecking for Server...");
        }
    }

    public void Error(string message)
    {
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
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";
    }
}
