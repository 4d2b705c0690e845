using TMPro;
using UnityEngine;

namespace MingoHost
{
    /// <summary>The single-game card printer: the same ten game panels, one 24-square card and the card camera.</summary>
    public static class CardsSingleScreen
    {
        public static void Build(Screen s)
        {
            var cards = s.Add<CardsSingle>();
            CardsScreen.Panels(s, cards);
            cards.Boxes1 = s.Many<TextMeshProUGUI>("Boxes1", 24);
            s.Fill();
            cards.camera1.targetTexture = new RenderTexture(400, 300, 24);
            cards.NumberOfGamesInput.onEndEdit.AddListener(_ => cards.NumberOfGames());
        }
    }
}
