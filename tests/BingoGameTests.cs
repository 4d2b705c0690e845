/*
 * Drives MingoMain through Run scripts over playlists of silent songs and ad folders built on
 * disk, checking the shown state of its fields, the clip player and the values kept in
 * PlayerPrefs. The helpers parse shown strings: a dropdown reads as its index followed by its
 * options in brackets, and the song list reads as a count followed by numbered lines. Timed waits
 * step the game through clip, reveal, logo and ad phases, so each test's wait lengths are tied to
 * the clip length, delay and logo interval typed in Open.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace MingoTests
{
    public class BingoGameTests
    {
        /// <summary>
        /// The field that holds one numbered line per song of the chosen playlist; its shown state
        /// is the line count and then the lines, such as 8 lines: 1. Song 3 | 2. Song 7.
        /// </summary>
        const string Lines = "MingoMain.TextLineHolder";

        /// <summary>A playlist "Rock80s" of silent songs and an ad folder "Ads1" of one 32x18 image; the screen opened.</summary>
        static void Open(Run run, int songs, double seconds = 1, string clip = "1", string logos = "2")
        {
            Media.Playlist(run.PathOf("SyteTo/Mingo/MingoPlaylists/Rock80s"), songs, seconds);
            // The ad image is 32x18, which later reads back as aspect 1.778, that is 32 divided by
            // 18.
            Media.Png(run.PathOf("SyteTo/Mingo/Images/Ads1/ad.png"), 32, 18);
            run.Do("open MingoMain", "type MingoMain.clipLengthInput " + clip, "type MingoMain.delayInput 1",
                "type MingoMain.logoIntervalInput " + logos);
        }

        /// <summary>The position of an option by its text in a dropdown's shown state.</summary>
        static int Option(Run run, string field, string name) =>
            run[field].Split('[')[1].TrimEnd(']').Split(" | ").ToList().IndexOf(name);

        /// <summary>
        /// Finds a song's line object under the line holder, with the line's number as the child
        /// name, taken through MingoHost.Stage.Field rather than from a shown string.
        /// </summary>
        static Transform Line(string name) => ((Transform)MingoHost.Stage.Field(Lines)).Find(name);
        /// <summary>
        /// The tests expect the line of a song that has been played to be in this colour, and the
        /// next line not.
        /// </summary>
        static bool Greyed(string line) => Line(line).GetComponent<TextMeshProUGUI>().color == (Color)new Color32(20, 20, 20, 255);
        static AudioSource Clip => (AudioSource)MingoHost.Stage.Field("MingoMain.clipPlayer");
        /// <summary>
        /// Gives the title on line i: for 3 lines: 1. Song 2 | 2. Song 3 | 3. Song 1, i = 0 splits
        /// off "3 lines: 1. Song 2" and then keeps Song 2.
        /// </summary>
        static string Song(Run run, int i) => run[Lines].Split(" | ")[i].Split(". ")[1];
        /// <summary>
        /// Strips the count and the numbering and sorts the titles, so two shuffles can be compared
        /// as sets: 2 lines: 1. Song 2 | 2. Song 1 gives Song 1,Song 2.
        /// </summary>
        static string Sorted(string lines) => string.Join(",", lines.Split(": ")[1].Split(" | ").Select(l => l.Split(". ")[1]).OrderBy(t => t));

        [Fact]
        public void ChooseAPlaylist_ListsShuffledNumberedSongsReloadsAndStepsToTheNext()
        {
            using (var run = new Run())
            {
                // A second playlist of one song, with a dot in its folder name, to step to and
                // back from.
                Media.Mp3(run.PathOf("SyteTo/Mingo/MingoPlaylists/Jazz vol.2/a.mp3"), 1, "Blue", "Miles", 1);
                Open(run, 8);
                int rock = Option(run, "MingoMain.myDropDown", "Rock80s");

                run.Do("pick MingoMain.myDropDown " + rock);

                string first = run[Lines];
                Assert.StartsWith("8 lines: 1. Song ", first);
                Assert.Equal("Song 1,Song 2,Song 3,Song 4,Song 5,Song 6,Song 7,Song 8", Sorted(first));
                Assert.NotNull(Line("8"));
                Assert.Equal("button", run["MingoMain.StartBtn"]);
                // Reload reshuffles the same eight songs, so only their order changes.
                run.Do("call MingoMain.ReloadList");
                Assert.NotEqual(first, run[Lines]);
                Assert.Equal(Sorted(first), Sorted(run[Lines]));

                // The next playlist, then back to Rock80s: one of the two steps wraps to option 1.
                run.Do("call MingoMain.OnNextSource");
                Assert.Equal("1 lines: 1. Blue", run[Lines]);
                run.Do("call MingoMain.OnNextSource");
                Assert.StartsWith(rock + " [", run["MingoMain.myDropDown"]);
                Assert.StartsWith("8 lines", run[Lines]);
                run.Do("pick MingoMain.myDropDown 0");
                Assert.Equal("button", run["MingoMain.StartBtn"]);
                Assert.Equal("\"\"", run["MingoMain.errorText"]);
            }
        }

        [Fact]
        public void ChooseAnAdFolder_ListsImagesAndAnEmptyFolderGivesItsError()
        {
            using (var run = new Run())
            {
                // An ad folder with no images and a dot in its name.
                Directory.CreateDirectory(run.PathOf("SyteTo/Mingo/Images/Empty.old"));
                Open(run, 1);
                run.Do("pick MingoMain.myDropDown 1");

                int empty = Option(run, "MingoMain.myAdDropDown", "Empty.old");
                run.Do("pick MingoMain.myAdDropDown " + empty);
                Assert.Equal("\"No images in chosen folder\"", run["MingoMain.errorText"]);
                // Next, and next again: one of the two steps wraps to option 1.
                run.Do("call MingoMain.OnNextAds");
                Assert.Equal("\"\"", run["MingoMain.errorText"]);
                // After two steps the empty folder is chosen again, and PlayGame refuses it with
                // the same message as when no ad folder is chosen.
                run.Do("call MingoMain.OnNextAds");
                Assert.StartsWith(empty + " [", run["MingoMain.myAdDropDown"]);
                run.Do("call MingoMain.PlayGame");
                Assert.Equal("\"Please select an ad folder.\"", run["MingoMain.errorText"]);

                run.Do("call MingoMain.OnNextAds");
                run.Do("call MingoMain.PlayGame");
                Assert.Equal("\"1\"", run["MingoMain.countText"]);
            }
        }

        [Fact]
        public void PlayTheGame_FadesEachClipInShowsTitlesPerModeAdsLogosAndCountdownAndSavesThePosition()
        {
            using (var run = new Run())
            {
                Open(run, 3);
                run.Do("call MingoMain.PlayGame");
                Assert.Equal("\"Please select a playlist.\"", run["MingoMain.errorText"]);
                run.Do("pick MingoMain.myDropDown 1", "call MingoMain.PlayGame");
                Assert.Equal("\"Please select an ad folder.\"", run["MingoMain.errorText"]);
                // With 1-second clips, a reveal delay of 9 reads back as 1 after CheckDelay.
                run.Do("pick MingoMain.myAdDropDown 1", "set MingoMain.SongNumbers on", "set MingoMain.DelayToggle on",
                    "type MingoMain.RevealDelayInput 9", "call MingoMain.CheckDelay");
                Assert.Equal("input \"1\"", run["MingoMain.RevealDelayInput"]);

                // With song numbers and the reveal delay on, the small title shows the number and
                // the title at once, while the main title stays disabled until the delay has
                // passed.
                run.Do("call MingoMain.PlayGame");
                string song = Song(run, 0);
                Assert.Equal("\"1\"", run["MingoMain.countText"]);
                Assert.Equal("\"1 - <color=#FFFFFF>" + song + "</color>\"", run["MingoMain.miniNowPlayingText"]);
                Assert.EndsWith("(disabled)", run["MingoMain.NowPlayingText"]);
                Assert.True(Greyed("1") && !Greyed("2"));
                // At 0.7 s the clip is partway through fading in, so its volume is checked within
                // a range.
                run.Do("wait 0.7");
                Assert.InRange(Clip.volume, 0.4f, 0.65f);
                run.Do("wait 0.5");
                Assert.Equal("\"1 - <color=#FFFFFF>" + song + "</color>\"", run["MingoMain.NowPlayingText"]);

                // By 4.6 s the logos are up, the small title is gone and the countdown to the next
                // clip shows one decimal, while the saved loop count is still 0.
                run.Do("wait 3.4");
                Assert.Equal("shown", run["MingoMain.Logos"]);
                Assert.EndsWith("(disabled)", run["MingoMain.miniNowPlayingText"]);
                Assert.Matches("^\"0\\.\\d\"$", run["MingoMain.TimeToNextClipText"]);
                Assert.Equal(0, PlayerPrefs.GetInt("mingo_loopCount"));

                // Artist and title, turned on mid-game, apply to the next song; the expected
                // artist is built from the title, Song 3 giving Artist 3 through Substring(5).
                run.Do("set MingoMain.ArtistAndTitle on", "wait 1.2");
                song = Song(run, 1);
                Assert.Equal("\"2 - <color=#FFFFFF>Artist " + song.Substring(5) + "</color> - <color=#FFFFFF>" + song + "</color>\"", run["MingoMain.miniNowPlayingText"]);
                Assert.Equal("\"0.0\" (hidden)", run["MingoMain.TimeToNextClipText"]);
                run.Do("wait 4.4");
                Assert.Equal("image 32x18, aspect 1.778", run["MingoMain.screenTwoAdImage"]);
                Assert.Equal(1, PlayerPrefs.GetInt("mingo_loopCount"));

                // Full title puts the artist and the title in one colour span, while
                // artist-and-title colours each one separately.
                run.Do("set MingoMain.ArtistAndTitle off", "set MingoMain.FullTitle on", "wait 1.2");
                song = Song(run, 2);
                Assert.Equal("\"3 - <color=#FFFFFF>Artist " + song.Substring(5) + " - " + song + "</color>\"", run["MingoMain.miniNowPlayingText"]);
            }
        }

        [Fact]
        public void PauseAndResume_FreezeTheClockAndTheClipThenGoOn()
        {
            using (var run = new Run())
            {
                // One 3-second song played as a 2-second clip, so the clip is still running when
                // it is paused 1.5 s in.
                Open(run, 1, seconds: 3, clip: "2");
                run.Do("pick MingoMain.myDropDown 1", "pick MingoMain.myAdDropDown 1", "call MingoMain.PlayGame", "wait 1.5");

                // Pause sets the time scale to 0, so five seconds of waiting leave the clip at 1.5
                // s, and the main menu and card check buttons become available.
                run.Do("call MingoMain.Pause", "wait 5");
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("stopped Artist 1 - Song 1 at 1.5 s", run["MingoMain.clipPlayer"]);
                Assert.Equal("shown", run["MingoMain.MainMenuButton"]);
                Assert.Equal("button", run["MingoMain.CheckCardBtn"]);

                // Resume goes on from the paused position, and the clip plays at full volume.
                run.Do("call MingoMain.Resume", "wait 0.9");
                Assert.Equal("playing Artist 1 - Song 1 at 2.5 s", run["MingoMain.clipPlayer"]);
                Assert.Equal(1f, Clip.volume);
            }
        }

        [Fact]
        public void Bingo_StopsTheGameCelebratesTwelveSecondsThenShowsTheLogosAndMainMenu()
        {
            using (var run = new Run())
            {
                Open(run, 2);
                run.Do("pick MingoMain.myDropDown 1", "pick MingoMain.myAdDropDown 1", "call MingoMain.PlayGame", "wait 1", "call MingoMain.Pause");

                // Bingo stops the clip, starts the sound and the fireworks and hides the logos and
                // backgrounds. After 12.2 s the celebration has stopped but the main menu button
                // is still hidden; 2 s later the logos and the button come back, with the count
                // unchanged.
                run.Do("call MingoMain.OnBingo", "wait 0.1");
                Assert.StartsWith("stopped", run["MingoMain.clipPlayer"]);
                Assert.StartsWith("playing BingoSound", run["MingoMain.BingoSound"]);
                Assert.Equal("playing", run["MingoMain.fireworks3"]);
                Assert.Equal("hidden", run["MingoMain.Logos"]);
                Assert.Equal("hidden", run["MingoMain.Screen2Backgrounds"]);
                run.Do("wait 12.2");
                Assert.StartsWith("stopped", run["MingoMain.BingoSound"]);
                Assert.Equal("stopped", run["MingoMain.fireworks1"]);
                Assert.Equal("hidden", run["MingoMain.MainMenuButton"]);
                run.Do("wait 2");
                Assert.Equal("shown", run["MingoMain.Logos"]);
                Assert.Equal("shown", run["MingoMain.MainMenuButton"]);
                Assert.Equal("\"1\"", run["MingoMain.countText"]);
            }
        }

        [Fact]
        public void MainMenuAndExit_LoadTheSceneAfterTheWaitAndEscapeAsksBeforeQuitting()
        {
            using (var run = new Run())
            {
                Open(run, 1, seconds: 3, clip: "2");
                run.Do("pick MingoMain.myDropDown 1", "pick MingoMain.myAdDropDown 1", "call MingoMain.PlayGame", "wait 1");

                // OnMainMenu stops the clip and shows the logos at once but opens MainMenu only
                // after a wait; SceneManager logs the opening of a scene that has no builder,
                // which is how the test sees the load.
                run.Do("call MingoMain.OnMainMenu MainMenu");
                Assert.StartsWith("stopped", run["MingoMain.clipPlayer"]);
                Assert.Equal("shown", run["MingoMain.Logos"]);
                Assert.DoesNotContain(run.Logs, l => l.StartsWith("Scene 'MainMenu' opened"));
                run.Do("wait 0.2");
                Assert.Contains(run.Logs, l => l.StartsWith("Scene 'MainMenu' opened"));
                Assert.Null(run["MingoMain.countText"]);

                run.Do("open MingoMain");
                Assert.Equal("hidden", run["MessageTest.ExitConfirm"]);
                // Escape only shows the exit confirmation; quitting needs the Exit call.
                run.Do("key Escape");
                Assert.Equal("shown", run["MessageTest.ExitConfirm"]);
                Assert.False(run.Stage.Quit);
                run.Do("call MessageTest.Exit");
                Assert.True(run.Stage.Quit);
            }
        }

        [Fact]
        public void RecoverASavedGame_RestoresOrderPlayedSongsAndPositionAndStartGoesOnThere()
        {
            using (var run = new Run())
            {
                Open(run, 3);
                // Three 1-second songs and a 6-second wait, so the second song is playing when the
                // state is captured.
                run.Do("pick MingoMain.myDropDown 1", "pick MingoMain.myAdDropDown 1", "call MingoMain.PlayGame", "wait 6");
                string order = run[Lines], title = run["MingoMain.miniNowPlayingText"];
                Assert.Equal("\"2\"", run["MingoMain.countText"]);

                run.Restart();
                // After a restart, RecoverSave brings back the shuffled order and the greyed line,
                // and PlayGame goes on with the second song and the same title shown.
                run.Do("open MingoMain", "call MingoMain.RecoverSave");

                Assert.Equal(order, run[Lines]);
                Assert.True(Greyed("1") && !Greyed("2"));
                Assert.Equal("button", run["MingoMain.StartBtn"]);
                run.Do("call MingoMain.PlayGame");
                Assert.Equal("\"2\"", run["MingoMain.countText"]);
                Assert.Equal(title, run["MingoMain.miniNowPlayingText"]);
                run.Do("wait 4.6");
                Assert.Equal("image 32x18, aspect 1.778", run["MingoMain.screenTwoAdImage"]);

                // A playlist chosen after a restore, before Start, is loaded.
                Media.Playlist(run.PathOf("SyteTo/Mingo/MingoPlaylists/Pop"), 2, 1);
                run.Restart();
                run.Do("open MingoMain", "call MingoMain.RecoverSave");
                run.Do("pick MingoMain.myDropDown " + Option(run, "MingoMain.myDropDown", "Pop"));
                Assert.StartsWith("2 lines", run[Lines]);
            }
        }

        [Fact]
        public void GameRules_InputFloorsAFailedClipLoadAndAdsWrappingBetweenLogos()
        {
            using (var run = new Run())
            {
                Media.Mp3(run.PathOf("SyteTo/Mingo/MingoPlaylists/Gone/gone.mp3"), 1, "Gone", "Nobody", 1);
                Media.Mp3(run.PathOf("SyteTo/Mingo/MingoPlaylists/Solo/a.mp3"), 1, "Alone", null, 1);
                Open(run, 4, logos: "99");
                // A second, square ad is added to Ads1 after the screen has opened, and it still
                // appears later in the game.
                Media.Png(run.PathOf("SyteTo/Mingo/Images/Ads1/square.png"), 20, 20);
                // Each input has a floor of 1: 0.5, 0 and -3 all read back as 1.
                run.Do("type MingoMain.clipLengthInput 0.5", "type MingoMain.delayInput 0", "type MingoMain.logoIntervalInput -3");
                Assert.Equal("input \"1\"", run["MingoMain.clipLengthInput"]);
                Assert.Equal("input \"1\"", run["MingoMain.delayInput"]);
                Assert.Equal("input \"1\"", run["MingoMain.logoIntervalInput"]);

                // A clip that cannot be loaded ends the loop with its error.
                run.Do("pick MingoMain.myDropDown " + Option(run, "MingoMain.myDropDown", "Gone"));
                // The song file is deleted after its playlist has been picked, so the list holds a
                // song that cannot be loaded when its clip is due.
                File.Delete(run.PathOf("SyteTo/Mingo/MingoPlaylists/Gone/gone.mp3"));
                run.Do("call MingoMain.PlayGame", "wait 2");
                Assert.Equal("\"Cannot connect to destination host\"", run["MingoMain.errorText"]);
                Assert.Equal("\"0\"", run["MingoMain.countText"]);

                // Artist and title of a clip with no artist tag: an empty artist.
                run.Do("set MingoMain.ArtistAndTitle on", "pick MingoMain.myDropDown " + Option(run, "MingoMain.myDropDown", "Solo"), "call MingoMain.PlayGame");
                Assert.Equal("\"<color=#FFFFFF></color> - <color=#FFFFFF>Alone</color>\"", run["MingoMain.miniNowPlayingText"]);

                // The logo after slot 0 only, then the two ads in folder order, wrapping to the first.
                run.Do("type MingoMain.logoIntervalInput 99", "pick MingoMain.myDropDown " + Option(run, "MingoMain.myDropDown", "Rock80s"),
                    "pick MingoMain.myAdDropDown 1", "call MingoMain.PlayGame", "wait 4.6");
                // Each reading of the ad image comes 5.6 s and then 5.5 s after the previous one,
                // and the logos are hidden at all three.
                Assert.Equal("shown", run["MingoMain.Logos"]);
                var ads = new string[3];
                for (int slot = 0; slot < 3; slot++)
                {
                    run.Do("wait " + (slot == 0 ? "5.6" : "5.5"));
                    ads[slot] = run["MingoMain.screenTwoAdImage"];
                    Assert.Equal("hidden", run["MingoMain.Logos"]);
                }
                // The first two slots hold the two images in either order, so they are compared
                // sorted; the third slot wraps back to the first image.
                Assert.Equal(new[] { "image 20x20, aspect 1", "image 32x18, aspect 1.778" }, ads.Take(2).OrderBy(a => a));
                Assert.Equal(ads[0], ads[2]);
            }
        }
    }
}
