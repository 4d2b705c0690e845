// Stand-in for Unity Transport's low-level client API (Unity.Networking.Transport: NetworkDriver,
// NetworkConnection, NetworkEndpoint, NetworkEvent, DataStreamWriter/Reader). It really carries data,
// over UDP on this machine only (127.0.0.1); the server side is TransportServer.cs, a stand-in too.
//
// Wire format: each datagram starts with one type byte.
//   1 CONNECT     client -> server, no body. Sent on Connect and again every 0.5 s while connecting.
//   2 ACCEPT      server -> client, no body. The connection is made: a Connect event.
//   3 DATA        either way; body = the bytes written between BeginSend and EndSend
//                 (WriteUInt: 4 bytes, little-endian). A DATA to the client is a Data event.
//   4 DISCONNECT  either way, no body. To the client: a Disconnect event.
// Each connection has its own UDP socket on 127.0.0.1 (a free port); the server answers to the source
// of the datagrams it gets. Packets from any other endpoint are ignored. The only endpoint made is
// LoopbackIpv4, 127.0.0.1.
// Timing: with no ACCEPT within 5 s of the simulated unscaled clock (UnityEngine.Time.unscaledTime)
// the connection ends with a Disconnect event. Because the simulated clock may run much faster than
// real time, the first ScheduleUpdate after a CONNECT or DATA is sent waits up to 250 ms of real
// time for an answer (returning as soon as a datagram is there).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Unity.Jobs;
using UnityEngine;

namespace Unity.Networking.Transport
{
    public static class NetworkEvent
    {
        public enum Type { Empty = 0, Data, Connect, Disconnect }
    }

    public struct NetworkEndpoint
    {
        public ushort Port { get; set; }
        public static NetworkEndpoint LoopbackIpv4 => new NetworkEndpoint();
    }

    public struct NetworkConnection
    {
        internal int id;
        public bool IsCreated => id != 0;
        public NetworkEvent.Type PopEvent(NetworkDriver driver, out DataStreamReader stream) => driver.PopEventFor(this, out stream);
        public int Disconnect(NetworkDriver driver) => driver.Disconnect(this);
    }

    public struct DataStreamWriter
    {
        internal List<byte> bytes;
        internal int connection;
        public bool WriteUInt(uint value)
        {
            if (bytes == null) return false;
            for (int i = 0; i < 4; i++) bytes.Add((byte)(value >> (8 * i)));
            return true;
        }
    }

    public struct DataStreamReader
    {
        readonly byte[] data;
        int pos;
        internal DataStreamReader(byte[] data, int offset) { this.data = data; pos = offset; }
        /// <summary>Reading past the end gives 0, as a failed read does.</summary>
        public uint ReadUInt()
        {
            if (data == null || pos + 4 > data.Length) { Debug.LogError("Trying to read past the end of the stream"); return 0; }
            uint v = (uint)(data[pos] | data[pos + 1] << 8 | data[pos + 2] << 16 | data[pos + 3] << 24);
            pos += 4;
            return v;
        }
    }

    public struct NetworkDriver : IDisposable
    {
        internal const byte PConnect = 1, PAccept = 2, PData = 3, PDisconnect = 4;
        const float ConnectTimeout = 5f, ResendEvery = 0.5f;
        const int AnswerWaitMicroseconds = 250_000;

        sealed class Link
        {
            public UdpClient socket;
            public IPEndPoint server;
            public bool connected, closed, awaitingAnswer;
            public float started, lastRequest;
            public readonly Queue<(NetworkEvent.Type type, byte[] data)> events = new Queue<(NetworkEvent.Type, byte[])>();
        }

        sealed class Core
        {
            public readonly Dictionary<int, Link> links = new Dictionary<int, Link>();
            public int nextId = 1;
        }

        Core core;

        public static NetworkDriver Create() => new NetworkDriver { core = new Core() };

        public NetworkConnection Connect(NetworkEndpoint endpoint)
        {
            var link = new Link { started = Time.unscaledTime, lastRequest = Time.unscaledTime };
            int id = core.nextId++;
            core.links[id] = link;
            link.server = new IPEndPoint(IPAddress.Loopback, endpoint.Port);
            link.socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            Send(link, new[] { PConnect });
            link.awaitingAnswer = true;
            return new NetworkConnection { id = id };
        }

        public JobHandle ScheduleUpdate(JobHandle dependency = default)
        {
            if (core == null) return default;
            foreach (Link link in core.links.Values)
            {
                if (link.closed) continue;
                if (link.awaitingAnswer)
                {
                    link.awaitingAnswer = false;
                    try { link.socket.Client.Poll(AnswerWaitMicroseconds, SelectMode.SelectRead); } catch (SocketException) { }
                }
                Receive(link);
                if (link.closed || link.connected) continue;
                float now = Time.unscaledTime;
                if (now - link.started >= ConnectTimeout) Close(link);
                else if (now - link.lastRequest >= ResendEvery) { link.lastRequest = now; Send(link, new[] { PConnect }); }
            }
            return default;
        }

        static void Receive(Link link)
        {
            while (!link.closed && link.socket.Available > 0)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try { packet = link.socket.Receive(ref from); }
                catch (SocketException) { continue; }
                if (packet.Length == 0 || !from.Equals(link.server)) continue;
                switch (packet[0])
                {
                    case PAccept:
                        if (link.connected) break;
                        link.connected = true;
                        link.events.Enqueue((NetworkEvent.Type.Connect, null));
                        break;
                    case PData:
                        if (link.connected) link.events.Enqueue((NetworkEvent.Type.Data, packet));
                        break;
                    case PDisconnect:
                        Close(link);
                        break;
                }
            }
        }

        /// <summary>Ends the link: its socket closes and a Disconnect event is queued.</summary>
        static void Close(Link link)
        {
            link.closed = true;
            link.connected = false;
            link.socket?.Dispose();
            link.socket = null;
            link.events.Enqueue((NetworkEvent.Type.Disconnect, null));
        }

        static void Send(Link link, byte[] packet)
        {
            try { link.socket.Send(packet, packet.Length, link.server); }
            catch (SocketException ex) { Debug.LogWarning("Send failed: " + ex.Message); }
        }

        internal NetworkEvent.Type PopEventFor(NetworkConnection connection, out DataStreamReader stream)
        {
            stream = default;
            if (core == null || !core.links.TryGetValue(connection.id, out Link link) || link.events.Count == 0)
                return NetworkEvent.Type.Empty;
            var (type, data) = link.events.Dequeue();
            if (type == NetworkEvent.Type.Data) stream = new DataStreamReader(data, 1);
            return type;
        }

        public int BeginSend(NetworkConnection connection, out DataStreamWriter writer, int requiredPayloadSize = 0)
        {
            writer = default;
            if (core == null || !core.links.TryGetValue(connection.id, out Link link) || !link.connected) return -1;
            writer = new DataStreamWriter { bytes = new List<byte> { PData }, connection = connection.id };
            return 0;
        }

        public int EndSend(DataStreamWriter writer)
        {
            if (writer.bytes == null || core == null || !core.links.TryGetValue(writer.connection, out Link link) || !link.connected) return -1;
            Send(link, writer.bytes.ToArray());
            link.awaitingAnswer = true;
            return writer.bytes.Count - 1;
        }

        /// <summary>Says goodbye to the server; the connection is gone (no event for it).</summary>
        internal int Disconnect(NetworkConnection connection)
        {
            if (core == null || !core.links.TryGetValue(connection.id, out Link link)) return -1;
            if (!link.closed) Send(link, new[] { PDisconnect });
            link.socket?.Dispose();
            core.links.Remove(connection.id);
            return 0;
        }

        public void Dispose()
        {
            if (core == null) return;
            foreach (Link link in core.links.Values)
            {
                if (!link.closed && link.connected) Send(link, new[] { PDisconnect });
                link.socket?.Dispose();
            }
            core.links.Clear();
            core = null;
        }
    }
}
