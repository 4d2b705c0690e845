/*
 * Checks that the bingo screen's options persist and that its background and gradient editors
 * behave. Tests drive MingoMain and EditGradientScript through scripted set, type and call
 * commands and read widget state back as text. They then restart the run and check that the same
 * state is rebuilt from PlayerPrefs. Field reaches a live component by scene path when text is not
 * enough, and Pixel decodes a texture through its PNG encoding to compare real colours. Some tests
 * seed PlayerPrefs directly before a restart to create saved states.
 */
using MingoHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MingoTests
{
    /// <summary>The bingo screen's settings, colours, backgrounds and gradient presets.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// The cast throws if the path names another type, so each call site states the component
        /// it expects.
        /// </summary>
        static T Field<T>(string path) => (T)Stage.Field(path);

        /// <summary>Column x of a texture's top row as the PNG it encodes to shows it (hex RGB).</summary>
        static string Pixel(Texture2D texture, int x)
        {
            // Round-tripping through PNG reads back the texture's 8-bit colours; with three
            // components per pixel, column x of the first row starts at index 3*x.
            byte[] rgb = StbImageSharp.ImageResult.FromMemory(texture.EncodeToPNG(), StbImageSharp.ColorComponents.RedGreenBlue).Data;
            // A pure blue pixel, for example, gives bytes 0, 0, 255 and the string 0000FF.
            return rgb[3 * x].ToString("X2") + rgb[3 * x + 1].ToString("X2") + rgb[3 * x + 2].ToString("X2");
        }

        [Fact]
        public void Settings_AreSavedAndRestoredByTheNextStart()
        {
            using (var run = new Run())
            {
                // The colour pickers take hex with or without a leading '#'. Order matters:
                // RevealDelayInput is checked against the clip length typed just before it, so 30
                // is cut to 25.
                run.Do("open MingoMain", "set MingoMain.ArtistAndTitle on",
                    "type ApplyColor.fcp2 00FF00", "call ApplyColor.UpdateArtistColor",
                    "set MingoMain.OutlineColorToggle on", "type ApplyColor.fcp5 #0000FF", "call ApplyColor.UpdateOutlineColor",
                    "set MingoMain.Line on", "set MingoMain.RandAds on", "set MingoMain.SongNumbers on",
                    "set MingoMain.CleanCheck on", "set MingoMain.DelayToggle on",
                    "type MingoMain.clipLengthInput 25", "type MingoMain.delayInput 5", "type MingoMain.logoIntervalInput 3",
                    "type MingoMain.RevealDelayInput 30");
                Assert.Equal("shown", run["MingoMain.ArtistTitleColorOptions"]);
                Assert.Equal("hidden", run["MingoMain.JustTitleColorOptions"]);
                Assert.Equal("hidden", run["ApplyColor.ArtistColorChooserArea"]);
                // Colour prefs are stored as bare six-digit hex, without '#' or alpha.
                Assert.Equal("00FF00", PlayerPrefs.GetString("artistTextColor"));
                Assert.Equal("input \"25\"", run["MingoMain.RevealDelayInput"]); // no longer than a clip

                // Restart rebuilds the screen from PlayerPrefs alone; every toggle, colour and
                // input must come back as set.
                run.Restart();
                run.Do("open MingoMain");
                foreach (string toggle in new[] { "ArtistAndTitle", "OutlineColorToggle", "Line", "RandAds", "SongNumbers", "CleanCheck", "DelayToggle" })
                    Assert.Equal("on", run["MingoMain." + toggle]);
                Assert.Equal("shown", run["MingoMain.ArtistTitleColorOptions"]);
                // The swatch reports #RRGGBBAA, so the stored 00FF00 returns with full alpha, and
                // 0000FF restores as Color.blue on the outline below.
                Assert.Equal("#00FF00FF", run["MingoMain.ArtistTextColorExample"]);
                Assert.Equal(Color.blue, Field<TMP_Text>("MingoMain.NowPlayingText").outlineColor);
                Assert.Equal("input \"25\"", run["MingoMain.clipLengthInput"]);
                Assert.Equal("input \"5\"", run["MingoMain.delayInput"]);
                Assert.Equal("input \"3\"", run["MingoMain.logoIntervalInput"]);
                Assert.Equal("input \"25\"", run["MingoMain.RevealDelayInput"]);
            }
        }

        [Fact]
        public void Backgrounds_StaticImageAtItsAspectDefaultTiledScrollingAndGradientFed()
        {
            using (var run = new Run())
            {
                string png = Media.Png(run.PathOf("bg.png"), 400, 300);
                // The three queued answers are taken in order by the three OnBGImageSelect calls
                // below.
                foreach (string answer in new[] { png, "", png }) run.Answers.Enqueue(answer);
                run.Do("open MingoMain", "set MingoMain.SolidImageTog on", "call MingoMain.OnBGImageSelect");
                // 400/300 gives the 1.333 aspect, and both the background and its preview take it.
                Assert.Equal("image 400x300, aspect 1.333", run["MingoMain.SolidBGImage"]);
                Assert.Equal("image 400x300, aspect 1.333", run["MingoMain.BGPreviewImage"]);
                run.Do("call MingoMain.OnBGImageSelect", "set MingoMain.LoadDefaultImageTgl on"); // a cancelled dialog keeps it
                // The default shows as a 2x2 image at aspect 1.778; turning its toggle off brings
                // the chosen 400x300 image back.
                Assert.Equal("image 2x2, aspect 1.778", run["MingoMain.SolidBGImage"]);
                run.Do("set MingoMain.LoadDefaultImageTgl off");
                Assert.Equal("image 400x300, aspect 1.333", run["MingoMain.SolidBGImage"]);

                run.Do("set MingoMain.SolidImageTog off", "set MingoMain.TiledImageTog on", "call MingoMain.OnBGImageSelect",
                    "set MingoMain.XScrollSpeed 0.5", "wait 2");
                Assert.Equal("hidden", run["MingoMain.StaticImageOptions"]);
                // The range 1 to 1.05 matches 0.5 per second over two seconds of scrolling plus a
                // frame's slack.
                Assert.InRange(Field<RawImage>("MingoMain.TiledBGImage").uvRect.x, 1f, 1.05f);
                // The scroll slider's second text child, and the density slider's first, is its
                // readout, printed with three decimals.
                Assert.Equal("0.500", Field<Slider>("MingoMain.XScrollSpeed").GetComponentsInChildren<TMP_Text>()[1].text);

                run.Do("set MingoMain.TiledImageTog off", "set MingoMain.MovingGradientTog on", "set MingoMain.BGAnimationDensitySlider 0.25", "wait 1");
                Assert.Equal("0.250", Field<Slider>("MingoMain.BGAnimationDensitySlider").GetComponentInChildren<TMP_Text>().text);
                Assert.Equal("shown", run["MingoMain.LiveAnimatedGradientArea"]);

                run.Restart();
                run.Do("open MingoMain");
                Assert.Equal("on", run["MingoMain.MovingGradientTog"]);
                Assert.Equal("shown", run["MingoMain.MovingGradientOptions"]);
                // Slider values restore as plain numbers (0.25, 0.5), unlike their three-decimal
                // readouts.
                Assert.Equal("0.25", run["MingoMain.BGAnimationDensitySlider"]);
                Assert.Equal("0.5", run["MingoMain.XScrollSpeed"]);
                Assert.Equal("image 400x300, aspect 1.333", run["MingoMain.BGPreviewImage"]);
                Assert.Equal("image 400x300, aspect 1.333", run["MingoMain.TiledBGPreviewImage"]);
            }
        }

        [Fact]
        public void GradientPresets_SavedShownLoadedDeletedAndApplied()
        {
            using (var run = new Run())
            {
                // Turning on ColorTog4 also turns on the toggles below it and uncovers colour 4;
                // colours left unset stay white.
                run.Do("open MingoMain", "set EditGradientScript.ColorTog4 on",
                    "type EditGradientScript.ColorPicker1 FF0000", "call EditGradientScript.OnColorChange 1",
                    "type EditGradientScript.ColorPicker4 0000FF", "call EditGradientScript.OnColorChange 4",
                    "set EditGradientScript.ColorSlider2 0.5",
                    "type EditGradientScript.PresetNumberInput 2", "call EditGradientScript.CheckPresetIsClear",
                    "call EditGradientScript.ApplyGradient");
                Assert.Equal("on", run["EditGradientScript.ColorTog3"]);
                Assert.Equal("hidden", run["EditGradientScript.Cover4"]);
                Assert.Equal("\"0.500\"", run["EditGradientScript.SliderReadout2"]);
                // The preset reads count, then the colours, then one location per colour: 0,
                // slider 2 at 0.5, the untouched third at 0.666 and the last at 1.
                Assert.Equal("4/FF0000/FFFFFF/FFFFFF/0000FF/0/0.5/0.666/1", PlayerPrefs.GetString("SavedGradient2"));
                Assert.Equal("hidden", run["EditGradientScript.GradientPresetLineCover2"]);
                var live = (Texture2D)Field<RawImage>("EditGradientScript.GradientExample").texture;
                // Column 499 of 500 samples 0.998, between white at 0.666 and blue at 1: (0.998 −
                // 0.666)/0.334 ≈ 0.994 of the way, leaving 255 × 0.006 ≈ 1.5 of red and green,
                // rounded to 02.
                Assert.Equal("FF0000", Pixel(live, 0));
                Assert.Equal("0202FF", Pixel(live, 499)); // the last column samples 0.998
                // The small example must hold the very same texture object, not a copy.
                Assert.Same(live, Field<RawImage>("EditGradientScript.GradientExampleSmall").texture);

                run.Restart();
                run.Do("open MingoMain");
                // Each saved preset renders as a 500x75 image in its slot and uncovers that slot's
                // line.
                Assert.Equal("image 500x75", run["EditGradientScript.PresetGradient2"]);
                Assert.Equal("hidden", run["EditGradientScript.GradientPresetLineCover2"]);
                Assert.Equal("on", run["EditGradientScript.ColorTog4"]);
                // Turning on ColorTog6 first makes the load cut the count back to the preset's
                // four: ColorTog5 ends off and OnCount is 4.
                run.Do("set EditGradientScript.ColorTog6 on", "call EditGradientScript.LoadLiveGradientFromPreset 2");
                Assert.Equal("off", run["EditGradientScript.ColorTog5"]);
                Assert.Equal("0.5", run["EditGradientScript.ColorSlider2"]);
                Assert.Equal(Color.blue, Field<Button>("EditGradientScript.EditColorBtn4").GetComponent<Image>().color);
                Assert.Equal(4, PlayerPrefs.GetInt("OnCount"));
                // Deleting removes the key outright and covers the slot's line again.
                run.Do("call EditGradientScript.DeleteGradientPreset 2");
                Assert.False(PlayerPrefs.HasKey("SavedGradient2"));
                Assert.Equal("shown", run["EditGradientScript.GradientPresetLineCover2"]);
            }
        }

        [Fact]
        public void GradientEditor_ReplacedPreviewsDestroyed_SixColourLocationsRestoredByTheNextStart()
        {
            using (var run = new Run())
            {
                // Each slider change builds a new preview; the replaced texture must be destroyed,
                // which Unity's bool conversion reports as false.
                run.Do("open MingoMain", "set EditGradientScript.ColorTog6 on", "set EditGradientScript.ColorSlider2 0.05");
                Texture preview = Field<RawImage>("EditGradientScript.GradientExample").texture;
                run.Do("set EditGradientScript.ColorSlider5 0.9");
                Assert.False((bool)preview);
                Assert.True((bool)Field<RawImage>("EditGradientScript.GradientExampleSmall").texture); // the applied one

                run.Restart();
                run.Do("open MingoMain");
                // The six-colour locations are saved as each slider moves and restore as plain
                // numbers.
                Assert.Equal("0.05", run["EditGradientScript.ColorSlider2"]);
                Assert.Equal("0.9", run["EditGradientScript.ColorSlider5"]);
            }
        }

        [Fact]
        public void Rules_CoverallAndPatternsExcludeEachOtherTitleModesRestoreAsSetAndNerfOffWipesWinners()
        {
            using (var run = new Run())
            {
                // Coverall turns Line and X off and saves each toggle as an "on"/"off" string;
                // switching on a pattern afterwards turns Coverall off again.
                run.Do("open MingoMain", "set MingoMain.Line on", "set MingoMain.X on", "set MingoMain.CoverallToggle on");
                Assert.Equal("off", run["MingoMain.Line"]);
                Assert.Equal("off", run["MingoMain.X"]);
                Assert.Equal("on", run["MingoMain.CoverallToggle"]);
                Assert.Equal("off", PlayerPrefs.GetString("Line"));
                Assert.Equal("on", PlayerPrefs.GetString("CoverAllTgl"));
                run.Do("set MingoMain.Diagonal on");
                Assert.Equal("off", run["MingoMain.CoverallToggle"]);
                Assert.Equal("off", PlayerPrefs.GetString("CoverAllTgl"));

                // Two title modes on: the listener of the later one hides the first one's options, live and on restore.
                run.Do("set MingoMain.JustTitle on", "set MingoMain.FullTitle on");
                // Nerf settings and '/'-separated winner lists are seeded straight into
                // PlayerPrefs so the restart starts with them.
                PlayerPrefs.SetString("Reducer", "on");
                PlayerPrefs.SetString("LastWinnerNerfTgl", "on");
                PlayerPrefs.SetString("AllWinnerNerfTgl", "on");
                PlayerPrefs.SetString("PreviousWinner", "5/9");
                PlayerPrefs.SetString("AllWinners", "3/4");
                run.Restart();
                run.Do("open MingoMain");
                Assert.Equal("on", run["MingoMain.Diagonal"]);
                Assert.Equal("off", run["MingoMain.CoverallToggle"]);
                Assert.Equal("hidden", run["MingoMain.JustTitleColorOptions"]);
                Assert.Equal("shown", run["MingoMain.FullColorOptions"]);
                // With the all-winner nerf and its stored winners present at start, the warning
                // screen is shown.
                Assert.Equal("shown", run["MingoMain.AllWinnerWarningScreen"]);

                // Turning the previous-winner nerf off wipes only PreviousWinner and hides its
                // percent input; AllWinners survives until Reducer goes off, which also hides and
                // clears the all-winner toggle.
                run.Do("set MingoMain.PreviousWinNerfTgl off");
                Assert.Equal("", PlayerPrefs.GetString("PreviousWinner"));
                Assert.Equal("input \"\" (hidden)", run["MingoMain.PreviousPercentReductionText"]);
                Assert.Equal("3/4", PlayerPrefs.GetString("AllWinners"));
                run.Do("set MingoMain.Reducer off");
                Assert.Equal("off (hidden)", run["MingoMain.AllWinNerfTgl"]);
                Assert.Equal("", PlayerPrefs.GetString("AllWinners"));
            }
        }

        [Fact]
        public void PresetSlots_SuggestLowestFreeThenOfferOverwrite()
        {
            using (var run = new Run())
            {
                // Slots 1, 2 and 4 hold a two-colour preset, leaving 3 as the lowest gap.
                foreach (int slot in new[] { 1, 2, 4 }) PlayerPrefs.SetString("SavedGradient" + slot, "2/FF0000/0000FF/0/1");
                run.Do("open MingoMain");
                Assert.Equal("hidden", run["EditGradientScript.GradientPresetLineCover4"]);
                Assert.Equal("shown", run["EditGradientScript.GradientPresetLineCover3"]);
                // Asking for used slot 1 offers the lowest free slot, 3, instead of overwriting.
                run.Do("type EditGradientScript.PresetNumberInput 1", "call EditGradientScript.CheckPresetIsClear");
                Assert.Equal("shown", run["EditGradientScript.SlotInUseArea"]);
                Assert.Contains("Preset slot 3 is not in use", run["EditGradientScript.AvailableText"]);
                // UseSafeSlot saves the current all-white gradient into slot 3. Slots 5 and 6 are
                // free and saved as typed, so when 2 is asked for, slots 1 to 6 are all used and
                // the overwrite prompt appears.
                run.Do("call EditGradientScript.UseSafeSlot", "type EditGradientScript.PresetNumberInput 5", "call EditGradientScript.CheckPresetIsClear",
                    "type EditGradientScript.PresetNumberInput 6", "call EditGradientScript.CheckPresetIsClear",
                    "type EditGradientScript.PresetNumberInput 2", "call EditGradientScript.CheckPresetIsClear");
                Assert.Equal("2/FFFFFF/FFFFFF/0/1", PlayerPrefs.GetString("SavedGradient3"));
                Assert.Equal("shown", run["EditGradientScript.NoSlotsAvailableArea"]);
                Assert.Contains("overwrite slot 2?", run["EditGradientScript.NoneAvailableText"]);
                // Asking alone does not overwrite: slot 2 keeps its seeded colours.
                Assert.Equal("2/FF0000/0000FF/0/1", PlayerPrefs.GetString("SavedGradient2"));
                // The overwrite goes to slot 2 from the prompt, nothing is saved under 7, and the
                // number input is cleared afterwards.
                run.Do("type EditGradientScript.PresetNumberInput 7", "call EditGradientScript.CheckPresetIsClear", "call EditGradientScript.OverwriteSlot");
                Assert.Equal("2/FFFFFF/FFFFFF/0/1", PlayerPrefs.GetString("SavedGradient2"));
                Assert.False(PlayerPrefs.HasKey("SavedGradient7"));
                Assert.Equal("input \"\"", run["EditGradientScript.PresetNumberInput"]);
            }
        }
    }
}
