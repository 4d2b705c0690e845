using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// The bingo screen's settings, colours, backgrounds and gradient presets: the scripts that sit on
    /// MingoMain's object (ApplyColor needs GetComponent&lt;MingoMain&gt;()), the object names the code
    /// compares and saves the toggles under, and the listeners the scene joins to its controls.
    /// </summary>
    public static class MingoSettings
    {
        /// <summary>Runs after the screen's Fill: adds the scripts, shares MingoMain's objects with them, fills the rest.</summary>
        public static void Join(Screen s, MingoMain main)
        {
            var colors = main.gameObject.AddComponent<ApplyColor>();
            var gradient = main.gameObject.AddComponent<EditGradientScript>();
            var tiles = main.gameObject.AddComponent<TiledImageAnimator>();
            // The colour examples, the tiled image with its speed sliders and the gradient renderer are MingoMain's own.
            colors.JustTitleColorExample = main.JustTitleColorExample;
            colors.ArtistTextColorExample = main.ArtistTextColorExample;
            colors.TitleTextColorExample = main.TitleTextColorExample;
            colors.FullColorExample = main.FullColorExample;
            colors.TextOutlineColorExample = main.TextOutlineColorExample;
            tiles.TiledImage = main.TiledBGImage;
            tiles.XScrollSpeed = main.XScrollSpeed;
            tiles.YScrollSpeed = main.YScrollSpeed;
            gradient.BingoAnimatedDensityBG = main.GradientSpriteRenderer;
            s.Fill();

            // Object names the code compares and saves under (the other toggles keep their field's name).
            main.CoverallToggle.name = "CoverAllTgl";
            main.JustTitle.name = "JustTitleTgl";
            main.ArtistAndTitle.name = "ArtistTitleTgl";
            main.FullTitle.name = "FullFileNameTgl";
            main.SolidImageTog.name = "StaticBGTgl";
            main.TiledImageTog.name = "TiledBGTgl";
            main.MovingGradientTog.name = "GradientBGTgl";
            main.LoadDefaultImageTgl.name = "DefaultTgl";
            main.PreviousWinNerfTgl.name = "LastWinnerNerfTgl";
            main.AllWinNerfTgl.name = "AllWinnerNerfTgl";

            // Each toggle's listener: 1 Coverall, 2 patterns, 3 title modes, 3BG backgrounds, 4 Reducer, 5 outline, 6 winner reductions.
            Toggle[] own = { main.CoverallToggle, main.JustTitle, main.ArtistAndTitle, main.FullTitle, main.SolidImageTog,
                main.TiledImageTog, main.MovingGradientTog, main.LoadDefaultImageTgl, main.Reducer, main.OutlineColorToggle,
                main.PreviousWinNerfTgl, main.AllWinNerfTgl, main.RandAds, main.SongNumbers, main.CleanCheck, main.DelayToggle };
            foreach (Toggle pattern in Screen.SerializedFields(typeof(MingoMain)).Where(f => f.FieldType == typeof(Toggle))
                         .Select(f => (Toggle)f.GetValue(main)).Except(own))
                On(pattern, main.ToggleListener2);
            foreach (Toggle plain in new[] { main.RandAds, main.SongNumbers, main.CleanCheck, main.DelayToggle })
                On(plain, main.ToggleListener);
            foreach (Toggle mode in new[] { main.JustTitle, main.ArtistAndTitle, main.FullTitle })
                On(mode, main.ToggleListener3);
            foreach (Toggle mode in new[] { main.SolidImageTog, main.TiledImageTog, main.MovingGradientTog })
                On(mode, main.ToggleListener3BG);
            foreach (Toggle nerf in new[] { main.PreviousWinNerfTgl, main.AllWinNerfTgl })
                On(nerf, main.ToggleListener6);
            On(main.OutlineColorToggle, main.ToggleListener5);
            main.CoverallToggle.onValueChanged.AddListener(_ => main.ToggleListener1());
            main.Reducer.onValueChanged.AddListener(_ => main.ToggleListener4());
            main.LoadDefaultImageTgl.onValueChanged.AddListener(_ => main.LoadDefaultBGImage());
            main.RevealDelayInput.onEndEdit.AddListener(_ => main.CheckDelay());

            // Backgrounds: the gradient's sliders with their readouts; the tiled speeds show their value in
            // their second text (the first is the label); the second screen's canvas is full HD.
            foreach (Slider slider in new[] { main.BGAnimationDensitySlider, main.BGAnimationXSpeedSlider, main.BGAnimationYSpeedSlider })
                slider.onValueChanged.AddListener(_ => main.UpdateGradientValues());
            foreach (Slider slider in new[] { main.XScrollSpeed, main.YScrollSpeed })
                s.Add<TextMeshProUGUI>("Label", slider.transform).transform.SetAsFirstSibling();
            main.XScrollSpeed.onValueChanged.AddListener(_ => tiles.OnXSliderValueChange());
            main.YScrollSpeed.onValueChanged.AddListener(_ => tiles.OnYSliderValueChange());
            ((RectTransform)main.Screen2Canvas.transform).sizeDelta = new Vector2(1920, 1080);

            // Gradient maker: colour toggles 3-6, position sliders 1-6 (starting as two colours, 0 to 1),
            // colour buttons 1-6 taking their picker's colour.
            Toggle[] colorToggles = { gradient.ColorTog3, gradient.ColorTog4, gradient.ColorTog5, gradient.ColorTog6 };
            Slider[] sliders = { gradient.ColorSlider1, gradient.ColorSlider2, gradient.ColorSlider3, gradient.ColorSlider4, gradient.ColorSlider5, gradient.ColorSlider6 };
            Button[] buttons = { gradient.EditColorBtn1, gradient.EditColorBtn2, gradient.EditColorBtn3, gradient.EditColorBtn4, gradient.EditColorBtn5, gradient.EditColorBtn6 };
            for (int i = 0; i < 6; i++)
            {
                int n = i + 1;
                if (n >= 3) colorToggles[n - 3].onValueChanged.AddListener(_ => gradient.OnClickToggles(n));
                sliders[i].onValueChanged.AddListener(_ => gradient.OnSliderValueChange(n));
                buttons[i].onClick.AddListener(() => gradient.OnColorChange(n));
            }
            gradient.ColorSlider2.SetValueWithoutNotify(1f);

            // Shown only when the code shows them: the covers of colours 3-6, the slot popups, the stored-winners warning.
            foreach (GameObject hidden in new[] { gradient.Cover3, gradient.Cover4, gradient.Cover5, gradient.Cover6,
                         gradient.SlotInUseArea, gradient.NoSlotsAvailableArea, main.AllWinnerWarningScreen })
                hidden.SetActive(false);
        }

        static void On(Toggle toggle, System.Action<Toggle> listener) => toggle.onValueChanged.AddListener(_ => listener(toggle));
    }
}
