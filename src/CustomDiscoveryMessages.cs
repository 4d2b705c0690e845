/*
 * Payloads for network discovery: the broadcast carries no fields, and the response writes or
 * reads Port then ServerName, in that order, through one Netcode serializer.
 */
using Unity.Collections;
using Unity.Netcode;

public struct DiscoveryBroadcastData : INetworkSerializable
{
    public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
    {
    }
}

public struct DiscoveryResponseData : INetworkSerializable
{
    public ushort Port;
    public string ServerName;

    public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
    {
        serializer.SerializeValue(ref Port);
        serializer.SerializeValue(ref ServerName);
    }
}
