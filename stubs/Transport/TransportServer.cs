// Stand-in for the server that the transport client (ClientBehaviour) talks to: the project holds no
// such server (ServerBehaviour is the Netcode server for tablets) and it cannot be had. It speaks the
// transport stand-in's wire format (Transport.cs) on 127.0.0.1, port 9000 (ClientBehaviour's):
// it accepts each client that sends CONNECT, answers each uint in a client's DATA with the same value,
// and forgets a client that sends DISCONNECT; when it goes, it says DISCONNECT to those left.
// It serves while it runs frames. Each frame waits up to one frame's length of real time for a
// datagram, so the start's `wait N` on its screen serves for about N seconds.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Unity.Networking.Transport
{
    public class TransportServer : MonoBehaviour
    {
        const ushort Port = 9000;

        UdpClient socket;
        readonly HashSet<IPEndPoint> clients = new HashSet<IPEndPoint>();

        void Start()
        {
            try { socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port)); }
            catch (SocketException ex)
            {
                Debug.LogError("The transport server could not listen on port " + Port + ": " + ex.Message);
                return;
            }
            Debug.Log("Transport server listening on 127.0.0.1:" + Port);
        }

        void Update()
        {
            if (socket == null) return;
            try { socket.Client.Poll((int)(Time.unscaledDeltaTime * 1_000_000), SelectMode.SelectRead); } catch (SocketException) { }
            while (socket.Available > 0)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try { packet = socket.Receive(ref from); }
                catch (SocketException) { continue; }
                if (packet.Length == 0) continue;
                switch (packet[0])
                {
                    case NetworkDriver.PConnect:
                        if (clients.Add(from)) Debug.Log("Transport server: " + from + " connected");
                        Send(new[] { NetworkDriver.PAccept }, from);
                        break;
                    case NetworkDriver.PData:
                        // The answer holds each whole uint that came, unchanged.
                        if (clients.Contains(from)) Send(packet[..(1 + (packet.Length - 1) / 4 * 4)], from);
                        break;
                    case NetworkDriver.PDisconnect:
                        if (clients.Remove(from)) Debug.Log("Transport server: " + from + " disconnected");
                        break;
                }
            }
        }

        void Send(byte[] packet, IPEndPoint to)
        {
            try { socket.Send(packet, packet.Length, to); }
            catch (SocketException ex) { Debug.LogWarning("Transport server send failed: " + ex.Message); }
        }

        void OnDestroy()
        {
            if (socket == null) return;
            foreach (IPEndPoint client in clients) Send(new[] { NetworkDriver.PDisconnect }, client);
            socket.Dispose();
            socket = null;
        }
    }
}
