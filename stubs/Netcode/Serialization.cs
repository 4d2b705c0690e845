// Stand-in for Netcode for GameObjects' message serialization (INetworkSerializable,
// BufferSerializer<T>, IReaderWriter in Unity.Netcode), with a small byte writer and reader of its own
// (MessageWriter, MessageReader) that NetworkDiscovery uses. Encoding, little-endian: ushort = 2 bytes;
// string = int32 count of UTF-8 bytes (-1 for null), then the bytes.
using System;
using System.Collections.Generic;
using System.Text;

namespace Unity.Netcode
{
    public interface INetworkSerializable
    {
        void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter;
    }

    public interface IReaderWriter
    {
        void SerializeValue(ref ushort value);
        void SerializeValue(ref string s, bool oneByteChars = false);
    }

    public struct BufferSerializer<TReaderWriter> where TReaderWriter : IReaderWriter
    {
        TReaderWriter impl;
        public BufferSerializer(TReaderWriter implementation) { impl = implementation; }
        public void SerializeValue(ref ushort value) => impl.SerializeValue(ref value);
        public void SerializeValue(ref string s, bool oneByteChars = false) => impl.SerializeValue(ref s, oneByteChars);
    }

    /// <summary>Stand-in only: writes the values serialized through it to bytes.</summary>
    public sealed class MessageWriter : IReaderWriter
    {
        readonly List<byte> bytes = new List<byte>();
        public byte[] ToArray() => bytes.ToArray();
        public void SerializeValue(ref ushort value) { bytes.Add((byte)value); bytes.Add((byte)(value >> 8)); }
        public void SerializeValue(ref string s, bool oneByteChars = false)
        {
            byte[] text = s == null ? null : Encoding.UTF8.GetBytes(s);
            int n = text == null ? -1 : text.Length;
            for (int i = 0; i < 4; i++) bytes.Add((byte)(n >> (8 * i)));
            if (text != null) bytes.AddRange(text);
        }
    }

    /// <summary>Stand-in only: reads values back from bytes; a message cut short throws FormatException.</summary>
    public sealed class MessageReader : IReaderWriter
    {
        readonly byte[] data;
        int pos;
        public MessageReader(byte[] data, int offset = 0) { this.data = data; pos = offset; }
        byte[] Take(int n)
        {
            if (n < 0 || pos + n > data.Length) throw new FormatException("Message too short");
            byte[] part = new byte[n];
            Array.Copy(data, pos, part, 0, n);
            pos += n;
            return part;
        }
        public void SerializeValue(ref ushort value) { byte[] b = Take(2); value = (ushort)(b[0] | b[1] << 8); }
        public void SerializeValue(ref string s, bool oneByteChars = false)
        {
            byte[] b = Take(4);
            int n = b[0] | b[1] << 8 | b[2] << 16 | b[3] << 24;
            s = n == -1 ? null : Encoding.UTF8.GetString(Take(n));
        }
    }
}
