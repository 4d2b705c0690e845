using System;
using System.Collections;
using UnityEngine;
using Unity.Jobs;
using Unity.Collections;
using Unity.Netcode;
using static Unity.Netcode.NetworkObject;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

//Host doesnt need client controls

//Server abstraction - Server is simply a way to communicate to all clients.  The sever should be client code running as a host.

//"GAME STATE" - for "Menu" manage, which new "user menu" the system is - a player could be on an, IP, UI, Music Select, Difficulty Select, ETC...

public class MessageTest : NetworkBehaviour
{
    public int GameState = 0;
    public ClientStartup clientStartUp;
    public MingoMain mingoServer;
    public ButtonRelay buttonRelay;

    public GameObject ClientStartupUI;

    //Debug
    public TMP_Text errorText;
    Coroutine _ClearError;


    //Exit App
    public GameObject ExitConfirm;

    public MingoClient mingoClient;

    private void Update()
    {
        // Only shows the confirm panel; quitting waits for Exit.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ExitConfirm.SetActive(true);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void SendBroadcastMessage(string message)
    {
        if (IsServer)
        {
            SendMessageClientRPC(message);
        }
        
    }

    [ClientRpc]
    private void ResetClientRPC()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("NetScene");
    }

    /*Host Starter Code*/
    public void SendBroadcastCommand(string command)
    {
        if (IsServer)
        {
            SendCommandClientRPC(command);
        }
    }

    public void SendRemoteCommand(string command)
    {
        if (IsServer)
        {
            SendCommandToRemoteClientRPC(command);
        }
    }

    public void SendDirectMessageToClient(string message, ulong clientID)
    {
        if (IsServer)
        {           
            // Only the listed client receives this RPC; the host skips it in the handler. The
            // message is split on '|' there, so the text must carry at least two fields when the
            // first is "1".
            SendMessageDirectClientRPC(message, new ClientRpcParams { Send = new ClientRpcSendParams { TargetClientIds = new ulong[] { clientID } } });
        }
    }

    //Send Client Messages to Server, Whom Handles Game
    public void SendMessageToServer(string message)
    {
        if (IsClient)
        {
            SendMessageServerRPC(message);
        }
    }

    /// <summary>
    /// RequireOwnership is false so any connected client can call this, not just the owner of this
    /// object.
    /// </summary>
    [ServerRpc(RequireOwnership = false)]
    private void SendMessageServerRPC(string _message, ServerRpcParams serverRpcParams = default)
    { 
        // Messages are forwarded only while GameState is 0 to 3; any other state drops them
        // silently.
        switch (GameState)
        {
            //State 0. Mingo(){}, False
            case 0:
            //State 1. Sorting, True
            case 1:
            //State 2. Autoplay, True
            case 2:
            //State 3. Manual, True
            case 3:
            //SEND TO MINGO SERVER
            mingoServer.OnData(_message);
            break;
        }
    }

    [ClientRpc]
    private void SendMessageClientRPC(string _message)
    {            
        // ClientRpcs also run on the host, because the host is a client too; it returns early so
        // the host never feeds its own broadcasts back into its own game logic.
        if (IsServer)
        {return;}
                   
        switch (GameState)
        {
            //State 0. Mingo(){}, False
            case 0:
            //State 1. Sorting, True
            case 1:
            //State 2. Autoplay, True
            case 2:
            //State 3. Manual, True
            case 3:
            //SEND TO MINGO CLIENT
                mingoClient.OnData(_message);
                break;
        }
    }

    [ClientRpc]
    private void SendCommandClientRPC(string _command)
    {
        if (IsServer)
        { return; }

        // Commands are ignored in states 1 and 2 and in any state above 3.
        switch (GameState)
        {
            //State 0. Mingo(){}, False
            case 0:
                Error("GameState is 0");
            ClientStartupUI.SetActive(true);
                break;
            //State 3. Manual, True
            case 3:
                //SEND TO MINGO CLIENT
                mingoClient.OnData(_command);
                break;
        }
    }

    [ClientRpc]
    private void SendCommandToRemoteClientRPC(string _command)
    {
        // Only "MingoOn" is handled; any other command does nothing. Unlike the other client RPCs
        // this one has no IsServer check, so it also runs on the host.
        if (_command == "MingoOn")
        {
            mingoClient.gameObject.SetActive(true);
            return;
        }
    }

    [ClientRpc]
    private void SendMessageDirectClientRPC(string _message, ClientRpcParams clientRpcParams = default)
    {
        if (IsServer)
        { return; }

        // A message whose first field is "1" and has no second field throws when indexing
        // dataParsed[1].
        string[] dataParsed = _message.Split('|');
        switch (GameState)
        {
            //State 0. IP, Time To Add A IP Sending Data Back To Player                
            case 0:
                //State 1. Music Sorter // Select Music OPTIONAL
                //State 2. Music Sorter // Select Music
                //State 3. Sorting Manual // Music Speed

                //STARTING MESSAGE 
                if (dataParsed[0] == "1")
                {
                    
                    clientStartUp.SetPlayerText(dataParsed[1]);
                    ClientStartupUI.SetActive(true);
                    return;
                }
                break;
            case 1:
            case 2:
            case 3:
                break;

        }
    }

    public void ResetAllStates()
    {
        if (IsServer)
        {
            SetGameState(0);
            // Sent after SetGameState(0) so clients see state 0 when the command arrives, which
            // shows the startup screen.
            SendCommandClientRPC("0");
        }
    }

    public void SetGameState(int StateNumber)
    {
        // When this runs on the host, IsServer and IsClient are both true, so buttonRelay is
        // updated twice: once here and once in the RPC.
        GameState = StateNumber;
        if (IsServer)
        {
            SetGameStateClientRpc(GameState);            
        }
        if (IsClient)
        {
            buttonRelay.SetGameState(GameState);
            
        }
    }

    [ClientRpc]
    private void SetGameStateClientRpc(int gameState)
    {
        GameState = gameState;
        buttonRelay.SetGameState(gameState);
    }

    public void Error(string message)
    {
        // Stopping the previous timer keeps an older countdown from clearing a newer message
        // early.
        if (_ClearError != null)
        {
            StopCoroutine(_ClearError);
            errorText.text = "";
        }
        errorText.text = message;
        _ClearError = StartCoroutine(ClearError());
    }

    private IEnumerator ClearError()
    {
        // Realtime wait, so the notice still clears after 4 seconds when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";
    }
}
