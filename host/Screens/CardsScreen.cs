using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>The two-game card printer: ten game panels, two 24-square card halves and the card camera.</summary>
    public static class CardsScreen
    {
        public static void Build(Screen s)
        {
            var cards = s.Add<Cards>();
            Panels(s, cards);
            cards.Boxes1 = s.Many<TextMeshProUGUI>("Boxes1", 24);
            cards.Boxes2 = s.Many<TextMeshProUGUI>("Boxes2", 24);
            s.Fill();
            // The card camera renders into a card-sized target; the saved PNG takes its size.
            cards.camera1.targetTexture = new RenderTexture(400, 600, 24);
            cards.NumberOfGamesInput.onEndEdit.AddListener(_ => cards.NumberOfGames());
        }

        /// <summary>
        /// Game panels Game1-Game10, all shown at first (Start fills the shown ones' dropdowns). In
        /// child order: the game number field holding the centre image and its button, the top and
        /// bottom text fields, the playlist dropdown; each joined to the script's method for it.
        /// </summary>
        public static void Panels(Screen s, MonoBehaviour script)
        {
            T On<T>(string method) => (T)(object)Delegate.CreateDelegate(typeof(T), script, method);
            for (int n = 1; n <= 10; n++)
            {
                GameObject panel = s.Object("Game" + n, script.transform);
                Screen.Set(script, "Game" + n, panel);
                var number = (TMP_InputField)s.Create(typeof(TMP_InputField), "GameNumber", panel.transform);
                s.Create(typeof(RawImage), "FreeImage", number.transform);
                var pickImage = (Button)s.Create(typeof(Button), "FreeImageButton", number.transform);
                var top = (TMP_InputField)s.Create(typeof(TMP_InputField), "TopText", panel.transform);
                var bottom = (TMP_InputField)s.Create(typeof(TMP_InputField), "BottomText", panel.transform);
                var playlist = (TMP_Dropdown)s.Create(typeof(TMP_Dropdown), "Playlist", panel.transform);
                var choose = On<Action<TMP_Dropdown>>("OnChooseSource" + n);
                var pick = On<Action<Button>>("OnFreeImageSelect");
                var tops = On<Action<TMP_InputField>>("CardTopTexts");
                var bottoms = On<Action<TMP_InputField>>("CardBottomTexts");
                playlist.onValueChanged.AddListener(_ => choose(playlist));
                pickImage.onClick.AddListener(() => pick(pickImage));
                top.onEndEdit.AddListener(_ => tops(top));
                bottom.onEndEdit.AddListener(_ => bottoms(bottom));
            }
        }
    }
}
