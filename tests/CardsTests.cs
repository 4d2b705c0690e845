/*
 * Drives the Cards, CardsSingle and CardChecker scenes through scripted steps on a Run, then
 * checks the card images written, the fields left on screen and the card lines logged. Playlist
 * builds a tagged 75-song folder. The small readers look up a dropdown option's index, an input's
 * text, a game's free image and a PNG's pixel size. Printing and error messages finish over time,
 * so many asserts come right after a matching wait.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using MingoHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MingoTests
{
    public class CardsTests
    {
        /// <summary>
        /// A cleaned 75-song playlist: the n-th file (in the folder's own order) has track n and title
        /// "Song n"; a messy one has its tracks the other way round; song `untitled` has no title.
        /// </summary>
        static void Playlist(Run run, string name, bool messy = false, int untitled = 0)
        {
            // Option later finds the playlist by this folder name, and the scenes list it among
            // the other playlist folders.
            string dir = run.PathOf("SyteTo/Mingo/MingoPlaylists/" + name);
            for (int n = 1; n <= 75; n++) Media.Mp3(Path.Combine(dir, n + ".mp3"), 0.05);
            // Tags follow the Directory.GetFiles order, not the number in the file name, so "song
            // n" means the n-th entry of that listing.
            string[] files = Directory.GetFiles(dir);
            for (int i = 0; i < files.Length; i++)
                using (var song = TagLib.File.Create(files[i]))
                {
                    // The default untitled of 0 never equals i + 1, which starts at 1, so every
                    // song gets a title; untitled: 16 leaves only the 16th file without one.
                    if (i + 1 != untitled) song.Tag.Title = "Song " + (i + 1);
                    // Messy numbering runs backwards: the first file gets track 75 and the last
                    // gets track 1, which the Cards scene reports as an uncleaned playlist.
                    song.Tag.Track = (uint)(messy ? 75 - i : i + 1);
                    song.Save();
                }
        }

        /// <summary>
        /// Gives the index of the option with this text, or -1 when none matches, as List.FindIndex
        /// does; tests use it so a pick does not depend on where a folder sorts.
        /// </summary>
        static int Option(string dropdown, string name) =>
            ((TMP_Dropdown)Stage.Field(dropdown)).options.FindIndex(o => o.text == name);

        static string Text(string field) => ((TMP_InputField)Stage.Field(field)).text;

        /// <summary>
        /// Reads the texture on the game's FreeImage RawImage; a game that never got a free image
        /// gives null.
        /// </summary>
        static Texture FreeImage(string game) => ((GameObject)Stage.Field(game + "/GameNumber/FreeImage")).GetComponent<RawImage>().texture;

        /// <summary>
        /// A PNG holds its width and height as big-endian 32-bit integers at byte offsets 16 and 20
        /// of its IHDR chunk; a 400 by 600 card gives "400x600".
        /// </summary>
        static string Size(string png)
        {
            byte[] bytes = File.ReadAllBytes(png);
            return BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)) + "x" + BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
        }

        [Fact]
        public void PrintTwoGameCards_WritesOneImagePerCardWithTheSongTitlesAndTexts()
        {
            using (var run = new Run())
            {
                Playlist(run, "Rock vol.2");
                // The image is queued before the free-image pick below; with MatchFreeImages on,
                // the 40x30 image picked for Game 2 later shows on both halves of the card.
                run.Answers.Enqueue(Media.Png(run.PathOf("free.png"), 40, 30));
                run.Do("open Cards", "type Cards.NumberOfGamesInput 2", "pick Cards.Game1/Playlist 1", "pick Cards.Game2/Playlist 1",
                    "set Cards.MatchCardTops on", "type Cards.Game1/TopText Friday",
                    "set Cards.MatchFreeImages on", "call Cards.OnFreeImageSelect Game2/GameNumber/FreeImageButton",
                    "type Cards.CardRangeStart 1", "type Cards.CardRangeEnd 3", "call Cards.SubmitFrom", "call Cards.SubmitTo");
                // Before printing, Game 2 shows its picked playlist's name and CreateButton is
                // shown with both games and the range set.
                Assert.Equal("shown \"Rock vol.2\"", run["Cards.Game2"]);
                Assert.Equal("shown", run["Cards.CreateButton"]);

                // The wait lets all three cards finish before their files are checked.
                run.Do("call Cards.StartPrintCards", "wait 1");

                // One image per card holds the pair, named with both game numbers, each 400 wide
                // and 600 high.
                for (int card = 1; card <= 3; card++)
                    Assert.Equal("400x600", Size(run.PathOf($"SyteTo/Mingo/MingoCards/Card_{card}_Game_1&2.png")));
                Assert.Equal("\"Complete\"", run["Cards.errorText"]);
                // After printing, the fields hold the last card made: number 3, both game labels,
                // Game 1's top text copied to Game 2 by MatchCardTops, and the free image on both
                // halves.
                Assert.Equal("\"3\"", run["Cards.TopCardNumb"]);
                Assert.Equal("\"Game 1\"", run["Cards.G1Number"]);
                Assert.Equal("\"Game 2\"", run["Cards.G2Number"]);
                Assert.Equal("\"Friday\"", run["Cards.G2Top"]);
                Assert.Equal("image 40x30", run["Cards.FreeOne"]);
                Assert.Equal("image 40x30", run["Cards.FreeTwo"]);
                // Card 3 is "Card 3,60,55,...,50".
                Assert.Equal("\"Song 60\"", run["Cards.Boxes1[0]"]);
                // Both games use the same playlist and card line, so the line's first song fills
                // Game 1's first box and its last song fills Game 2's 24th box.
                Assert.Equal("\"Song 50\"", run["Cards.Boxes2[23]"]);

                // A range past the file's last card ends each pair there, and every pair is printed.
                run.Do("type Cards.NumberOfGamesInput 4", "pick Cards.Game3/Playlist 1", "pick Cards.Game4/Playlist 1", "type Cards.CardRangeStart 1000",
                    "type Cards.CardRangeEnd 1001", "call Cards.SubmitFrom", "call Cards.SubmitTo", "call Cards.StartPrintCards", "wait 1");
                // With four games the second pair, Games 3 and 4, gets its own file per card, here
                // card 1000.
                Assert.True(File.Exists(run.PathOf("SyteTo/Mingo/MingoCards/Card_1000_Game_3&4.png")));
                Assert.Equal("\"Complete\"", run["Cards.errorText"]);
            }
        }

        [Fact]
        public void TwoGameCards_CheckPlaylistsGameCountRangeCardLinesAndTitles()
        {
            using (var run = new Run())
            {
                Playlist(run, "Rock", untitled: 16);   // card 1 starts with song 16
                Playlist(run, "Messy", messy: true);
                // The card list is edited before the scene opens so that its second line, card 2,
                // is labelled card 99; printing card 2 later shows the card range error.
                var lines = File.ReadAllLines(run.PathOf("SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"));
                lines[1] = lines[1].Replace("Card 2,", "Card 99,");
                File.WriteAllLines(run.PathOf("SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"), lines);
                run.Do("open Cards", "type Cards.NumberOfGamesInput 3");
                // Two-game cards need an even count: 3 is raised to 4, showing Game 4 and hiding
                // Game 5, and 13 is cut down to 10.
                Assert.Equal("input \"4\"", run["Cards.NumberOfGamesInput"]);
                Assert.Equal("shown \"Select\"", run["Cards.Game4"]);
                Assert.Equal("hidden \"Select\"", run["Cards.Game5"]);
                Assert.Equal("4", Text("Cards.Game4/GameNumber"));
                run.Do("type Cards.NumberOfGamesInput 13");
                Assert.Equal("input \"10\"", run["Cards.NumberOfGamesInput"]);
                Assert.Equal("shown \"Select\"", run["Cards.Game10"]);

                // Messy's backwards track numbers give the uncleaned message naming Round 2, the
                // game it was picked for.
                run.Do("type Cards.NumberOfGamesInput 2", $"pick Cards.Game2/Playlist {Option("Cards.Game2/Playlist", "Messy")}");
                Assert.Equal("\"It appears your Round 2 playlist has not been cleaned! Please use File Cleaner.\"", run["Cards.errorText2"]);

                // A range whose start equals its end, one starting at 0 and one ending past 5000
                // all get the same out-of-range message.
                foreach (var range in new[] { (3, 3), (0, 2), (4999, 5001) })
                {
                    run.Do($"type Cards.CardRangeStart {range.Item1}", $"type Cards.CardRangeEnd {range.Item2}",
                        "call Cards.SubmitFrom", "call Cards.SubmitTo", "call Cards.StartPrintCards");
                    Assert.Equal("\"Selected cards out of range 1-5000\"", run["Cards.errorText"]);
                }

                // Both games use Rock, whose 16th song has no title.
                int rock = Option("Cards.Game1/Playlist", "Rock");
                run.Do($"pick Cards.Game1/Playlist {rock}", $"pick Cards.Game2/Playlist {rock}", "type Cards.CardRangeStart 1",
                    "type Cards.CardRangeEnd 2", "call Cards.SubmitFrom", "call Cards.SubmitTo", "call Cards.StartPrintCards");
                // Printing goes on while problems are shown one after another; each message stays
                // a while before the next replaces it, so the waits of 1.5, 1 and 1.5 seconds step
                // through them to Complete.
                Assert.Equal("\"title/number meta error 1\"", run["Cards.errorText"]);
                run.Do("wait 1.5");
                Assert.Equal("\"title/number meta error 2\"", run["Cards.errorText"]);
                run.Do("wait 1");
                Assert.Equal("\"card range error\"", run["Cards.errorText"]);
                run.Do("wait 1.5");
                Assert.Equal("\"Complete\"", run["Cards.errorText"]);
                Assert.Equal("\"Song 41\"", run["Cards.Boxes1[1]"]);   // card 1's second song; card 2 left it
                // Card 2's image is still written despite its label error.
                Assert.True(File.Exists(run.PathOf("SyteTo/Mingo/MingoCards/Card_2_Game_1&2.png")));
            }
        }

        [Fact]
        public void PrintSingleGameCards_WritesOneImagePerCardPerGame()
        {
            using (var run = new Run())
            {
                Playlist(run, "Rock vol.2");
                run.Answers.Enqueue(Media.Png(run.PathOf("free.png"), 40, 30));
                run.Do("open CardsSingle", "type CardsSingle.NumberOfGamesInput 3", "pick CardsSingle.Game1/Playlist 1",
                    "pick CardsSingle.Game2/Playlist 1", "pick CardsSingle.Game3/Playlist 1",
                    "set CardsSingle.MatchCardBottoms on", "type CardsSingle.Game2/BottomText Good luck",
                    "call CardsSingle.OnFreeImageSelect Game2/GameNumber/FreeImageButton",
                    "type CardsSingle.CardRangeStart 4", "type CardsSingle.CardRangeEnd 5",
                    "call CardsSingle.SubmitFrom", "call CardsSingle.SubmitTo", "call CardsSingle.StartPrintCards", "wait 1");

                // Single cards keep an odd count as typed, so only rows 1 to 3 are shown.
                Assert.Equal("hidden \"Select\"", run["CardsSingle.Game4"]);
                // MatchCardBottoms copies Game 2's bottom text to Game 1.
                Assert.Equal("Good luck", Text("CardsSingle.Game1/BottomText"));
                // Without MatchFreeImages the 40-wide image picked for Game 2 stays on Game 2
                // only.
                Assert.Equal(40, FreeImage("CardsSingle.Game2").width);
                Assert.Null(FreeImage("CardsSingle.Game1"));
                // One 400x300 image per card per game: 2 cards times 3 games gives six files.
                foreach (int card in new[] { 4, 5 })
                    foreach (int game in new[] { 1, 2, 3 })
                        Assert.Equal("400x300", Size(run.PathOf($"SyteTo/Mingo/MingoCards/Card_{card}_Game_{game}_Single.png")));
                Assert.Equal("\"Complete\"", run["CardsSingle.errorText"]);
                // The fields hold the last image made, game 3 of card 5, with the matched bottom
                // text.
                Assert.Equal("\"Game 3\"", run["CardsSingle.G1Number"]);
                Assert.Equal("\"Good luck\"", run["CardsSingle.G1Bottom"]);
                Assert.Equal("\"5\"", run["CardsSingle.TopCardNumb"]);
                Assert.Equal("\"Song 28\"", run["CardsSingle.Boxes1[23]"]);   // card 5 ends with song 28
                run.Do("type CardsSingle.CardRangeStart 1000", "type CardsSingle.CardRangeEnd 1001", "call CardsSingle.SubmitFrom",
                    "call CardsSingle.SubmitTo", "call CardsSingle.StartPrintCards", "wait 1");
                Assert.True(File.Exists(run.PathOf("SyteTo/Mingo/MingoCards/Card_1000_Game_3_Single.png")));

                // The freshly loaded Cards scene shows its CreateButton hidden, and names in the
                // CardsSingle scene no longer resolve, so the lookup gives null.
                run.Do("call CardsSingle.SceneLoader Cards");
                Assert.Equal("hidden", run["Cards.CreateButton"]);
                Assert.Null(run["CardsSingle.CreateButton"]);
            }
        }

        [Fact]
        public void CardChecker_LogsTheFieldsOfTheTypedCardOrOfEveryLine()
        {
            using (var run = new Run())
            {
                var lines = File.ReadAllLines(run.PathOf("SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"));
                File.WriteAllLines(run.PathOf(@"C:\MusicBingo\SystemFiles\Cards\CardSaver.csv"), lines.Skip(9).Take(1).Concat(lines.Take(3)));
                // A number not in the list and non-numeric text both leave CheckItButton hidden
                // and log no exception.
                run.Do("open CardChecker", "type CardChecker.InputCardNumber 1000", "type CardChecker.InputCardNumber abc");
                Assert.Equal("hidden", run["CardChecker.CheckItButton"]);
                Assert.DoesNotContain(run.Logs, l => l.Contains("Exception"));

                // Card 10 is listed first; card 1 is its own line.
                run.Do("type CardChecker.InputCardNumber 1", "call CardChecker.CheckCard");
                Assert.Equal("shown", run["CardChecker.CheckItButton"]);
                // A card is logged field by field: index 0 is its label and 1 to 24 its song
                // numbers, 25 values per card.
                var values = run.Logs.Where(l => l.StartsWith("Value: ")).ToList();
                Assert.Equal(25, values.Count);
                Assert.Equal("Value: 0 Card 1", values[0]);
                Assert.Equal("Value: 24 " + lines[0].Split(',')[24], values[24]);

                // GetCardFromFile logs all four lines, 100 values; Skip(25) drops those CheckCard
                // logged, since Logs keeps every earlier line.
                run.Do("call CardChecker.GetCardFromFile");
                values = run.Logs.Where(l => l.StartsWith("Value: ")).Skip(25).ToList();
                Assert.Equal(100, values.Count);
                Assert.Equal("Value: 0 Card 3", values[75]);
            }
        }
    }
}
