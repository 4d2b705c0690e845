/*
 * A Unity Transport client connects to port 9000 on the local IPv4 loopback at Start and pumps the
 * driver every frame. It sends the unsigned integer 1 once connected and disconnects after reading
 * one integer back. Done records that round trip, so the missing-connection message is not shown
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Unity.Networking.Transport;
using Unity.Collections;

public class ClientBehaviour : MonoBehaviour
{
    public NetworkDriver m_Driver;
    public NetworkConnection m_Connection;
    public bool Done;

    public TMP_Text errorText;
    Coroutine _ClearError;

    void Start()
    {
        m_Driver = NetworkDriver.Create();
        m_Connection = default(NetworkConnection);
        var endpoint = NetworkEndpoint.LoopbackIpv4;
        endpoint.Port = 9000;
        m_Connection = m_Driver.Connect(endpoint);
    }

    void OnDestroy()
    {
        // Dispose releases the driver's native memory when the object is destroyed.
        m_Driver.Dispose();
    }

    void Update()
    {
        // The driver's update job must complete before events are popped this frame.
        m_Driver.ScheduleUpdate().Complete();

        // A default connection is not created, which is the state after the reply or a disconnect;
        // the error text is shown only while Done is false.
        if (!m_Connection.IsCreated)
        {
            if (!Done)
            {
                errorText.text = "Something went wrong during connect";
            }
            return;
        }

        DataStreamReader stream;
        NetworkEvent.Type cmd;
        while ((cmd = m_Connection.PopEvent(m_Driver, out stream)) != NetworkEvent.Type.Empty)
        {
            if (cmd == NetworkEvent.Type.Connect)
            {
                errorText.text = "We are now connected to the server";

                uint value = 1;
                m_Driver.BeginSend(m_Connection, out var writer);
                writer.WriteUInt(value);
                m_Driver.EndSend(writer);
            }
            else if (cmd == NetworkEvent.Type.Data)
            {
                uint value = stream.ReadUInt();
                errorText.text = "Got the value = " + value + " back from the server";
                Done = true;
                // Disconnecting and resetting to default means that next frame IsCreated is false
                // and, with Done set, Update returns quietly.
                m_Connection.Disconnect(m_Driver);
                m_Connection = default(NetworkConnection);
            }
            else if (cmd == NetworkEvent.Type.Disconnect)
            {
                errorText.text = "Client got disconnected from server";
                m_Connection = default(NetworkConnection);
            }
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
