// Stand-in for Unity Transport's Netcode adapter, UnityTransport (Unity.Netcode.Transports.UTP): it
// only holds the connection settings; the in-process NetworkManager opens no sockets.
using Unity.Netcode;

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : NetworkTransport
    {
        [System.Serializable]
        public struct ConnectionAddressData
        {
            public string Address;
            public ushort Port;
        }

        public ConnectionAddressData ConnectionData = new ConnectionAddressData { Address = "127.0.0.1", Port = 7777 };

        public void SetConnectionData(string ipv4Address, ushort port, string listenAddress = null)
        {
            ConnectionData.Address = ipv4Address;
            ConnectionData.Port = port;
        }
    }
}
