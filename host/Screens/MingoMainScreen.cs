using System.Linq;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>The bingo screen: MingoMain with the network objects its scene holds.</summary>
    public static class MingoMainScreen
    {
        public static void Build(Screen s)
        {
            // Network objects of the scene: the manager with its transport, the server and its messaging.
            var manager = s.Add<NetworkManager>();
            manager.NetworkConfig.NetworkTransport = manager.gameObject.AddComponent<UnityTransport>();
            var server = s.Add<ServerBehaviour>();
            server.gameObject.AddComponent<NetworkObject>();
            var messaging = s.Add<MessageTest>("Messaging", server.transform);
            s.Add<CustomNetworkDiscoveryHud>();
            s.Add<ButtonRelay>();

            var main = s.Add<MingoMain>();
            main.BoxesColor = Cells(s, "BoxesColor");
            main.Screen2BoxesColor = Cells(s, "Screen2BoxesColor");
            // The song cells' texts are the grids' box texts (CheckCard reads a marked cell's text back).
            main.Boxes = main.BoxesColor.Take(24).Select(cell => cell.GetComponentInChildren<TMP_Text>(true)).ToArray();
            main.miniBoxes = main.Screen2BoxesColor.Take(24).Select(cell => cell.GetComponentInChildren<TMP_Text>(true)).ToArray();
            main.TextLinePrefab = s.Prefab<TextMeshProUGUI>("TextLinePrefab");
            main.ExcludeLinePrefab = s.Prefab<TextMeshProUGUI>("ExcludeLinePrefab");
            // The exit panel that Escape shows (MessageTest) is the screen's own, hidden until then.
            main.ExitConfirm = messaging.ExitConfirm = s.Object("ExitConfirm");
            main.ExitConfirm.SetActive(false);
            s.Fill();
            // The celebration sound asset of the scene (silence of the stand-in), longer than the 12 s it plays.
            main.BingoSound.clip = AudioClip.Create("BingoSound", 44100 * 14, 2, 44100, false);
            MingoSettings.Join(s, main);
            foreach (RawImage image in new[] { main.screenTwoAdImage, main.miniAdImage, main.Screen2LogoImage, main.miniLogoImage,
                         main.SolidBGImage, main.BGPreviewImage, main.TiledBGPreviewImage })
                image.gameObject.AddComponent<AspectRatioFitter>();

            // What the scene joins to the screen's controls.
            main.myDropDown.onValueChanged.AddListener(_ => main.OnChooseSource());
            main.myAdDropDown.onValueChanged.AddListener(_ => main.OnChooseAds());
            main.StartBtn.onClick.AddListener(main.PlayGame);
            main.PauseBtn.onClick.AddListener(main.Pause);
            main.ResumeBtn.onClick.AddListener(main.Resume);
            main.BingoBtn.onClick.AddListener(main.OnBingo);
            main.ReloadListBtn.onClick.AddListener(main.ReloadList);
            main.SubmitCardBtn.onClick.AddListener(main.StartCheckCard);

            // Winner steering's exclusion buttons (its toggles are joined with the settings).
            foreach (string name in new[] { "AddBtn", "RemoveBtn", "ClearAllBtn" })
            {
                var button = (Button)s.Create(typeof(Button), name, main.CardRangeArea.transform);
                button.onClick.AddListener(() => main.SubmitInput6(button));
            }
        }

        /// <summary>The 5x5 grid: cells "0" to "24" ("24" the free centre), each an image with its box text.</summary>
        static GameObject[] Cells(Screen s, string name)
        {
            GameObject[] cells = s.Many<GameObject>(name, 25);
            foreach (GameObject cell in cells)
            {
                cell.AddComponent<Image>();
                s.Add<TextMeshProUGUI>("Text", cell.transform);
            }
            return cells;
        }
    }
}
