using System;
using System.Collections;
using System.Net;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

/// <summary>
/// The project's discovery: on the host it answers each tablet's broadcast with the game port and a
/// server name; on a tablet it broadcasts until an answer comes and hands it to the HUD, which
/// connects.
/// </summary>
public class CustomNetworkDiscovery : NetworkDiscovery<DiscoveryBroadcastData, DiscoveryResponseData>
{
    public string ServerName = Environment.MachineName;

    CustomNetworkDiscoveryHud m_Hud;

    /// <summary>
    /// Waits one frame so the host's ServerBehaviour has started the server, then takes the role the
    /// NetworkManager has. A tablet broadcasts at once and gives that broadcast a second to be answered;
    /// with no answer, the HUD's ReconnectDelay rebroadcasts every 5 s until an answer sets
    /// ConnectionMade. Once the HUD undoes the connection, it searches again.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;
        // Fetched here, not in Awake: the HUD's RequireComponent adds this component before the HUD.
        m_Hud = GetComponent<CustomNetworkDiscoveryHud>();
        if (NetworkManager.Singleton.IsServer)
        {
            StartServer();
            yield break;
        }

        StartClient();
        while (IsClient)
        {
            ClientBroadcast(new DiscoveryBroadcastData());
            float asked = Time.unscaledTime;
            yield return new WaitUntil(() => m_Hud.ConnectionMade || Time.unscaledTime - asked >= 1f);
            if (!m_Hud.ConnectionMade) yield return m_Hud.StartCoroutine("ReconnectDelay");
            yield return new WaitUntil(() => !m_Hud.ConnectionMade);
        }
    }

    protected override bool ProcessBroadcast(IPEndPoint sender, DiscoveryBroadcastData broadCast, out DiscoveryResponseData response)
    {
        var transport = (UnityTransport)NetworkManager.Singleton.NetworkConfig.NetworkTransport;
        response = new DiscoveryResponseData { Port = transport.ConnectionData.Port, ServerName = ServerName };
        return true;
    }

    protected override void ResponseReceived(IPEndPoint sender, DiscoveryResponseData response)
    {
        // Only the first answer connects; later ones (more servers, repeated broadcasts) are dropped.
        if (m_Hud.ConnectionMade)
        {
            return;
        }

        m_Hud.ConnectionMade = true;
        m_Hud.OnServerFound(sender, response);
    }
}
