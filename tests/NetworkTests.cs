/*
 * Drives the host, its remote-control tablet, tablet registration, discovery, scene switching and
 * the transport demo end to end. Each test opens scenes in a fresh Run and scripts them with open,
 * call, pick, key and wait commands. It reads widget and field state back as text through the
 * run's indexer. Netcode is checked through the NetworkManager singleton and its UnityTransport,
 * and tablet bookkeeping through PlayerPrefs keys. Run.Restart starts the app again inside the
 * same run, so later stages see what earlier ones saved. Some steps change process-wide state such
 * as the current culture and Time.timeScale.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MingoHost;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using Xunit;

namespace MingoTests
{
    public class NetworkTests
    {
        /// <summary>
        /// Evaluated on every access, so code after a restart sees whichever NetworkManager
        /// singleton is current rather than one captured earlier.
        /// </summary>
        static NetworkManager Manager => NetworkManager.Singleton;
        /// <summary>
        /// The cast assumes the configured transport is a UnityTransport; any other transport makes
        /// the connection-data checks throw InvalidCastException.
        /// </summary>
        static UnityTransport Transport => (UnityTransport)Manager.NetworkConfig.NetworkTransport;

        [Fact]
        public void RemoteControl_RemoteCommandsDriveTheHostAndHostMessagesUpdateTheRemote()
        {
            using (var run = new Run())
            {
                // The 75-song Rock playlist, matched later by "75 lines", and the Ads1 folder give
                // each dropdown exactly one entry after its Select placeholder.
                Media.Playlist(run.PathOf("SyteTo/Mingo/MingoPlaylists/Rock"), 75, 1);
                Directory.CreateDirectory(run.PathOf("SyteTo/Mingo/Images/Ads1"));
                run.Do("open MingoClient", "wait 1");
                // Dropdowns read as "selected index [options]"; the client mirrors the host's
                // lists, so index 0 is still Select here.
                Assert.Equal("true", run["MingoMain.remoteConnected"]);
                Assert.Equal("0 [Select | Rock]", run["MingoClient.myDropDown"]);
                Assert.Equal("0 [Select | Ads1]", run["MingoClient.myAdDropDown"]);

                // Picking on the client must move the host's dropdowns to the same index, after
                // which the client lists the chosen playlist's lines.
                run.Do("pick MingoClient.myDropDown 1", "pick MingoClient.myAdDropDown 1");
                Assert.Equal("1 [Select | Rock]", run["MingoMain.myDropDown"]);
                Assert.Equal("1 [Select | Ads1]", run["MingoMain.myAdDropDown"]);
                Assert.StartsWith("75 lines: 1. Song ", run["MingoClient.TextLineHolder"]);

                // Ten seconds of play let the host count and push a now-playing title; the
                // client's count must equal the host's, whatever value it has reached.
                run.Do("call MingoClient.RemoteStartPressed", "wait 10");
                Assert.Equal(run["MingoMain.countText"], run["MingoClient.countText"]);
                Assert.Matches(">Song \\d+<", run["MingoClient.miniNowPlayingText"]);

                // Pause and resume from the remote act on the host's global Time.timeScale (0
                // paused, 1 running), and each side swaps which button it shows.
                run.Do("call MingoClient.RemotePausePressed");
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("button", run["MingoClient.ResumeBtn"]);
                run.Do("call MingoClient.RemoteResumePressed");
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal("button", run["MingoMain.PauseBtn"]);

                // The host writes the countdown with a dot; a tablet whose numbers use a comma reads it alike.
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // Message 44 carries the time to the next clip; under de-DE the value must print
                // as 0,8. The finally puts the old culture back so later formatting is unaffected.
                try { run.Do("call MingoClient.OnData 44|0.8"); Assert.Equal("\"0,8\"", run["MingoClient.TimeToNextClipText"]); }
                finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
            }
        }

        [Fact]
        public void TabletsJoin_EachDeviceKeepsItsNumberAndADisconnectDropsTheCount()
        {
            using (var run = new Run())
            {
                // Opening ClientStartup on its own makes this instance the server and registers it
                // as tablet 1, keyed by this device's unique identifier.
                run.Do("open ClientStartup");
                Assert.True(Manager.IsServer);
                Assert.Equal("\"Player 1\"", run["ClientStartup.PlayerText"]);
                Assert.Equal(1, PlayerPrefs.GetInt("PlayerID"));
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("TabletMasterList"));

                // Another device connects as client 7, then goes.
                Manager.ConnectRemoteClient(7);
                // The server RPC is invoked directly as if client 7 sent it with device id
                // tablet-B; the master list joins ids with '/' and both counts reach 2.
                Manager.InvokeRpc((ServerBehaviour)Stage.Script("ServerBehaviour"), "RegisterWithServerRPC", 7, "tablet-B", 7UL);
                Assert.Equal(2, PlayerPrefs.GetInt("TabletCount"));
                Assert.Equal(2, PlayerPrefs.GetInt("CurrentPlayerCount"));
                Assert.Equal(SystemInfo.deviceUniqueIdentifier + "/tablet-B", PlayerPrefs.GetString("TabletMasterList"));
                // A disconnect lowers only CurrentPlayerCount; TabletCount and the master list
                // keep the device so it is recognised if it returns.
                Manager.DisconnectRemoteClient(7);
                Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayerCount"));

                // The first tablet's screen closes (it goes) and it comes back: the same number.
                run.Do("open ClientStartup");
                // Reopening re-registers the same device id, which finds its existing entry: the
                // number stays 1, no tablet is added and the current count is not raised.
                Assert.Equal("\"Player 1\"", run["ClientStartup.PlayerText"]);
                Assert.Equal(2, PlayerPrefs.GetInt("TabletCount"));
                Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayerCount"));
            }
        }

        [Fact]
        public void TabletRules_NewClientIdReplacesTheEntry_RemoteModeMakesTheRemote_CtrlDeleteClears()
        {
            using (var run = new Run())
            {
                run.Do("open ClientStartup");
                Manager.ConnectRemoteClient(9);
                // Client 9 registers with this device's own id, which is already listed, so the
                // entry takes the new client id instead of adding a tablet and both counts stay 1.
                Manager.InvokeRpc((ServerBehaviour)Stage.Script("ServerBehaviour"), "RegisterWithServerRPC", 9, SystemInfo.deviceUniqueIdentifier, 9UL);
                Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlayerCount"));
                Assert.Equal(1, PlayerPrefs.GetInt("TabletCount"));

                // In remote mode the next tablet to connect becomes the remote: no number, its MingoClient shown.
                run.Do("call MingoMain.RemoteToggle true", "open ClientStartup", "wait 0.1");
                // An empty player text and a dropdown with no playlists show the tablet took the
                // remote role; no exception may be logged during the switch.
                Assert.Equal("\"\"", run["ClientStartup.PlayerText"]);
                Assert.Equal("0 [Select | ]", run["MingoClient.myDropDown"]);
                Assert.Equal("true", run["MingoMain.remoteConnected"]);
                Assert.DoesNotContain(run.Logs, l => l.Contains("Exception"));

                // Ctrl+Delete on the host clears the tablet records; TabletCount is removed
                // outright, not reset to zero.
                run.Do("key LeftControl Delete");
                Assert.False(PlayerPrefs.HasKey("TabletCount"));
            }
        }

        [Fact]
        public void MessageRules_NoSeparator_State4Drops_DirectMessageNeedsTwoFields()
        {
            using (var run = new Run())
            {
                // Commands that need no data work with no '|': the host resumes, the remote reloads.
                run.Do("open MingoClient");
                Assert.Equal("button", run["MingoClient.ReloadListBtn"]);
                // Message 45 to the server and 46 as a broadcast carry no '|' and no data, yet
                // both are acted on.
                run.Do("call MessageTest#2.SendMessageToServer 45", "call MessageTest.SendBroadcastMessage 46");
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal("button (hidden)", run["MingoClient.ReloadListBtn"]);

                // With GameState at 4, a 53 message to the server and a 98 broadcast are dropped,
                // so the card number input and the client's error text stay empty.
                run.Do("call MessageTest.SetGameState 4", "call MessageTest#2.SendMessageToServer 53|12", "call MessageTest.SendBroadcastMessage 98|late");
                Assert.Equal("4", run["MessageTest#2.GameState"]);
                Assert.Equal("input \"\"", run["MingoMain.CardNumberInput"]);
                Assert.Equal("\"\"", run["MingoClient.errorText"]);
                // After ResetAllStates the same 53|12 is accepted: the sender reports state 0 and
                // the host's card number input receives 12, the field after the '|'.
                run.Do("call MessageTest.ResetAllStates", "call MessageTest#2.SendMessageToServer 53|12");
                Assert.Equal("0", run["MessageTest#2.GameState"]);
                Assert.Equal("\"GameState is 0\"", run["MessageTest#2.errorText"]);
                Assert.Equal("input \"12\"", run["MingoMain.CardNumberInput"]);

                // A direct message is split on '|': with only "1" an out-of-range index is logged,
                // and with "1|5" the second field becomes the player number shown.
                var host = (MessageTest)Stage.Script("MessageTest");
                host.SendDirectMessageToClient("1", 1);
                run.Do("wait 0.1");
                Assert.Contains(run.Logs, l => l.Contains("IndexOutOfRange") || l.Contains("outside the bounds"));
                host.SendDirectMessageToClient("1|5", 1);
                run.Do("wait 0.1");
                Assert.Equal("\"Player 5\"", run["ClientStartup.PlayerText"]);
            }
        }

        [Fact]
        public void FindTheServer_HostAnswersABroadcastAndATabletConnectsToTheAnswer()
        {
            using (var run = new Run())
            {
                // MingoMain listens for discovery on UDP 47777; the tablet socket binds an
                // ephemeral loopback port so the answer has somewhere to return.
                run.Do("open MingoMain", "wait 0.1");
                using (var tablet = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    // The three-second timeout turns a missing answer into a SocketException
                    // instead of a hung test.
                    tablet.Client.ReceiveTimeout = 3000;
                    tablet.Send(new byte[] { 1 }, 1, new IPEndPoint(IPAddress.Loopback, 47777));
                    run.Do("wait 0.1");
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer = tablet.Receive(ref from);
                    // Byte 0 of the answer is 2 and bytes 1-2 hold the host's port as a UInt16;
                    // the four bytes skipped before offset 7 match the int name length that Answer
                    // writes.
                    Assert.Equal(2, answer[0]);
                    Assert.Equal(7777, BitConverter.ToUInt16(answer, 1));
                    Assert.Equal(Environment.MachineName, Encoding.UTF8.GetString(answer, 7, answer.Length - 7));
                }

                // Now the test plays the server itself, binding 47777 so the HUD's broadcast lands
                // on this socket.
                run.Restart();
                using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 47777)))
                {
                    server.Client.ReceiveTimeout = 3000;
                    run.Do("open CustomNetworkDiscoveryHud", "wait 0.1");
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    Assert.Equal(new byte[] { 1 }, server.Receive(ref from));
                    // Left unanswered, the HUD shows Rechecking within six seconds and broadcasts
                    // the same one-byte request again.
                    run.Do("wait 6");
                    Assert.Equal("\"Rechecking for Server...\"", run["CustomNetworkDiscoveryHud.errorText"]);
                    Assert.Equal(new byte[] { 1 }, server.Receive(ref from));
                    // The reply names port 7790, not the host's 7777, so the transport checks
                    // below show the client took its port from the answer and its address from the
                    // reply's sender.
                    Answer(server, from);
                    run.Do("wait 0.1");
                }
                Assert.Equal("true", run["CustomNetworkDiscoveryHud.ConnectionMade"]);
                Assert.Equal("127.0.0.1", Transport.ConnectionData.Address);
                Assert.Equal(7790, Transport.ConnectionData.Port);
                Assert.True(Manager.IsClient);

                // A first broadcast that is answered leaves no recheck.
                run.Restart();
                using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 47777)))
                {
                    server.Client.ReceiveTimeout = 3000;
                    run.Do("open CustomNetworkDiscoveryHud", "wait 0.1");
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    server.Receive(ref from);
                    Answer(server, from);
                    // The six-second wait spans the recheck period, so an empty error text shows
                    // no recheck fired after an answer arrived.
                    run.Do("wait 6");
                }
                Assert.Equal("true", run["CustomNetworkDiscoveryHud.ConnectionMade"]);
                Assert.Equal("\"\"", run["CustomNetworkDiscoveryHud.errorText"]);
            }
        }

        /// <summary>A server's discovery answer: game port 7790, name "Venue".</summary>
        static void Answer(UdpClient server, IPEndPoint to)
        {
            byte[] name = Encoding.UTF8.GetBytes("Venue");
            var reply = new MemoryStream();
            // Written in the order the reader expects: marker 2, the ushort port, the int byte
            // length of the name, then the UTF-8 name, all in BitConverter's machine byte order.
            reply.WriteByte(2);
            reply.Write(BitConverter.GetBytes((ushort)7790));
            reply.Write(BitConverter.GetBytes(name.Length));
            reply.Write(name);
            // reply.Length counts every byte written: 1 + 2 + 4 + 5 = 12 for "Venue".
            server.Send(reply.ToArray(), (int)reply.Length, to);
        }

        [Fact]
        public void SceneChanges_RedirectLoadsMainScene_ScenesLoadAdditivelyAndButtonsUnloadTheirScene()
        {
            using (var run = new Run())
            {
                // Redirect alone switches to MainScene, leaving it the only scene loaded.
                run.Do("open Redirect", "wait 0.1");
                Assert.Equal("MainScene", run["SceneManager.scenes"]);

                run.Restart();
                // With a host already running, Redirect still lands on MainScene and the server
                // stays up.
                run.Do("open TestScript", "call TestScript.StartHost", "open Redirect", "wait 0.1");
                Assert.True(Manager.IsServer);
                Assert.Equal("MainScene", run["SceneManager.scenes"]);

                // A tool scene loads beside the menu and its button unloads it; the menu's Back unloads the menu.
                run.Do("open CustomSceneManager", "call CustomSceneManager.LoadThisScene AudioClipper");
                Assert.Equal("CustomSceneManager | AudioClipper", run["SceneManager.scenes"]);
                run.Do("call AudioClipper.SceneUnLoader PlayBtn");
                Assert.Equal("CustomSceneManager", run["SceneManager.scenes"]);
                // Back unloads the menu scene itself, so no CustomSceneManager object is left
                // while the tool scene stays.
                run.Do("call CustomSceneManager.LoadThisScene PixelateRoundMaker", "call CustomSceneManager.UnloadThisScene Back");
                Assert.Equal("PixelateRoundMaker", run["SceneManager.scenes"]);
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<CustomSceneManager>());
            }
        }

        [Fact]
        public void TransportClient_SendsOneAndShowsTheReply_WithNoServerShowsItsDisconnect()
        {
            using (var run = new Run())
            {
                // The stand-in server's screen, with the client's screen opened beside it.
                run.Do("open TransportServer");
                // ClientBehaviour loads additively so TransportServer stays loaded to answer; 0.2
                // seconds covers the single round trip.
                UnityEngine.SceneManagement.SceneManager.Open("ClientBehaviour", UnityEngine.SceneManagement.LoadSceneMode.Additive);
                run.Do("wait 0.2");
                Assert.Equal("\"Got the value = 1 back from the server\"", run["ClientBehaviour.errorText"]);
                Assert.Equal("true", run["ClientBehaviour.Done"]);

                run.Restart();
                // After the restart nothing is listening, and six seconds let the connect attempt
                // fail and its message show.
                run.Do("open ClientBehaviour", "wait 6");
                Assert.Equal("\"Something went wrong during connect\"", run["ClientBehaviour.errorText"]);
            }
        }

        [Fact]
        public void TestHostAndMover_TypedAddressStartsTheClient_HostShowsIPv4_KeysAndButtonsMove()
        {
            using (var run = new Run())
            {
                // The address typed into the ip field before StartClient must become the
                // transport's connection address.
                run.Do("open TestScript", "type TestScript.ip 127.0.0.1", "call TestScript.StartClient");
                Assert.True(Manager.IsClient);
                Assert.Equal("127.0.0.1", Transport.ConnectionData.Address);

                // Each press moves one unit: D and Right give x = 2, two W presses and one Back
                // net z = 1. Then A and Left cancel the x and S and Forward cancel each other,
                // leaving (0, 0, 1).
                run.Do("wait 0.5", "key D", "key W", "key W", "call TestScript.Right", "call TestScript.Back");
                Assert.Equal("at " + new Vector3(2, 0, 1), run["PlayerController.cController"]);
                run.Do("key A", "key S", "call TestScript.Left", "call TestScript.Forward");
                Assert.Equal("at " + new Vector3(0, 0, 1), run["PlayerController.cController"]);

                run.Restart();
                run.Do("open TestScript", "call TestScript.StartHost");
                Assert.True(Manager.IsServer && Manager.IsClient);
                // The host shows its own address in quotes; with them trimmed it must parse as
                // IPv4.
                string shown = run["TestScript.ipAddressText"].Trim('"');
                Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(shown).AddressFamily);
            }
        }
    }
}
