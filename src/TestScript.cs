using System;
using System.Net;
using System.Net.Sockets;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using TextAlignmentOptions = TMPro.TextAlignmentOptions;
using TMPro;
public class TestScript : MonoBehaviour
{
    private PlayerController pc;
    private bool pcAssigned;

    [SerializeField] private TextMeshProUGUI ipAddressText;
    [SerializeField] private TMP_InputField ip;
    [SerializeField] private string ipAddress;
    [SerializeField] private UnityTransport transport;

    void Start()
    {
        ipAddress = "0.0.0.0";
        SetIpAddress();
        pcAssigned = false;
        InvokeRepeating("assignPlayerController", 0.1f, 0.1f);
    }

    public void StartHost()
    {
        NetworkManager.Singleton.StartHost();
        // The address found updates only the label and the ipAddress field, not the transport.
        GetLocalIPAddress();
    }

    public void StartClient()
    {
        ipAddress = ip.text;
        SetIpAddress();

        NetworkManager.Singleton.StartClient();
    }

    public string GetLocalIPAddress()
    {
        var host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                ipAddressText.text = ip.ToString();
                ipAddress = ip.ToString();
                return ip.ToString();
            }
        }
            
        // Thrown when the host name resolves to no InterNetwork (IPv4) address.
        throw new Exception("No network adapters with an IPv4 address in the system!");
    }

    public void SetIpAddress()
    {
        transport = NetworkManager.Singleton.gameObject.GetComponent<UnityTransport>();

        transport.ConnectionData.Address = ipAddress;
    }

    void assignPlayerController()
    {
        if (pc == null)
        {
            pc = FindObjectOfType<PlayerController>();
        }
        else
        {
            // A second poll finding the same instance confirms the reference; CancelInvoke then
            // stops all invokes on this component.
            if (pc == FindObjectOfType<PlayerController>())
            {
                pcAssigned = true;
                CancelInvoke();
            }
        }
    }

    public void Right()
    {
        if (pcAssigned)
        {
            pc.Movement("Right");
        }
    }
    public void Left()
    {
        if (pcAssigned)
        {
            pc.Movement("Left");
        }
    }
    public void Forward()
    {
        if (pcAssigned)
        {
            pc.Movement("Forward");
        }
    }
    public void Back()
    {
        if (pcAssigned)
        {
            pc.Movement("Back");
        }
    }
}
