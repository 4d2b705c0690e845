// Stand-in for Netcode's community NetworkDiscovery<TBroadCast, TResponse> base class
// (Unity.Netcode): a client sends a broadcast message, a server answers it. Here it is UDP on this
// machine only: the "broadcast" goes to 127.0.0.1, port Port. The socket is polled in Update without
// blocking, except that the first Update after a broadcast waits up to 250 ms of real time for an
// answer (the simulated clock may run much faster than real time, and the server may be another start
// on this machine).
// Wire format: one type byte (1 = broadcast, client -> server; 2 = response, server -> the broadcast's
// source), then the message as its NetworkSerialize writes it with MessageWriter (see Serialization.cs).
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Unity.Netcode
{
    public abstract class NetworkDiscovery<TBroadCast, TResponse> : MonoBehaviour
        where TBroadCast : INetworkSerializable, new()
        where TResponse : INetworkSerializable, new()
    {
        const byte BroadcastMessage = 1, ResponseMessage = 2;

        public ushort Port = 47777;

        UdpClient socket;
        bool awaitingAnswer;

        public bool IsServer { get; private set; }
        public bool IsClient { get; private set; }

        public void StartServer() => Begin(true);
        public void StartClient() => Begin(false);

        public void StopDiscovery()
        {
            socket?.Dispose();
            socket = null;
            IsServer = IsClient = false;
        }

        public void ClientBroadcast(TBroadCast broadCast)
        {
            if (!IsClient)
            {
                Debug.LogError("Cannot send a discovery broadcast while not running as a client");
                return;
            }
            Send(BroadcastMessage, broadCast, new IPEndPoint(IPAddress.Loopback, Port));
            awaitingAnswer = true;
        }

        protected abstract bool ProcessBroadcast(IPEndPoint sender, TBroadCast broadCast, out TResponse response);
        protected abstract void ResponseReceived(IPEndPoint sender, TResponse response);

        void Begin(bool server)
        {
            StopDiscovery();
            try
            {
                socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, server ? Port : 0));
            }
            catch (SocketException ex)
            {
                Debug.LogError("Discovery could not open its socket: " + ex.Message);
                return;
            }
            IsServer = server;
            IsClient = !server;
        }

        void Send<T>(byte kind, T message, IPEndPoint to) where T : INetworkSerializable
        {
            var writer = new MessageWriter();
            message.NetworkSerialize(new BufferSerializer<MessageWriter>(writer));
            byte[] body = writer.ToArray();
            byte[] packet = new byte[body.Length + 1];
            packet[0] = kind;
            body.CopyTo(packet, 1);
            try { socket.Send(packet, packet.Length, to); }
            catch (SocketException ex) { Debug.LogWarning("Discovery send failed: " + ex.Message); }
        }

        static T Read<T>(byte[] packet) where T : INetworkSerializable, new()
        {
            T message = new T();
            message.NetworkSerialize(new BufferSerializer<MessageReader>(new MessageReader(packet, 1)));
            return message;
        }

        void Update()
        {
            if (awaitingAnswer && socket != null)
            {
                awaitingAnswer = false;
                try { socket.Client.Poll(250_000, SelectMode.SelectRead); } catch (SocketException) { }
            }
            while (socket != null && socket.Available > 0)
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try { packet = socket.Receive(ref sender); }
                catch (SocketException) { continue; }
                if (packet.Length == 0) continue;
                try
                {
                    if (IsServer && packet[0] == BroadcastMessage)
                    {
                        if (ProcessBroadcast(sender, Read<TBroadCast>(packet), out TResponse response))
                            Send(ResponseMessage, response, sender);
                    }
                    else if (IsClient && packet[0] == ResponseMessage)
                        ResponseReceived(sender, Read<TResponse>(packet));
                }
                catch (FormatException) { Debug.LogWarning("Discovery ignored a malformed message from " + sender); }
            }
        }

        internal override void OnDisabled()
        {
            StopDiscovery();
            base.OnDisabled();
        }
    }
}
