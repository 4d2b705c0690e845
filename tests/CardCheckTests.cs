/*
 * Tests card checking and winner steering on MingoMain against the cards written to CardSaver.csv.
 * Cleaned builds a 75-song playlist whose titles carry the song numbers that the cards use, and
 * Saved writes a game state straight into PlayerPrefs so that RecoverSave starts from chosen
 * played songs. Cells reads the grid's cell colours, which are blue for played cells and green or
 * red for a pattern result, and Winners reads the winning cards from the last FinalList1 log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MingoTests
{
    public class CardCheckTests
    {
        /// <summary>A cleaned 75-song playlist: track k (titled "Song k") is the k-th file listed, as FileCleaner numbers them.</summary>
        static string[] Cleaned(Run run)
        {
            string folder = run.PathOf("SyteTo/Mingo/MingoPlaylists/Rock80s");
            Directory.CreateDirectory(folder);
            // The empty files are made first so that the listing below fixes which file is track
            // k; the MP3 written into the k-th listed file then gets title Song k and track k,
            // whatever its file name. If the listing were alphabetical, Artist 10.mp3 would come
            // second and hold Song 2.
            for (int n = 1; n <= 75; n++) File.WriteAllBytes(Path.Combine(folder, "Artist " + n + ".mp3"), new byte[0]);
            string[] files = Directory.GetFiles(folder);
            for (int k = 1; k <= 75; k++) Media.Mp3(files[k - 1], 1, "Song " + k, "Artist " + k, (uint)k);
            return files;
        }

        /// <summary>A game saved after the given songs, with `next` to play on, as the bingo screen saves one.</summary>
        static void Saved(string[] files, int[] played, int next)
        {
            // The order is the played songs, then next, then every other number from 1 to 75 in
            // ascending order: played 4 and 9 with next 2 give 4, 9, 2, 1, 3, 5, 6, 7, 8, 10 and
            // so on.
            var order = played.Append(next).Concat(Enumerable.Range(1, 75).Except(played.Append(next)));
            // The order is stored as file names joined by slashes, while the full paths of all
            // files are stored in listing order, joined by bars.
            PlayerPrefs.SetString("mingo_adPaths", string.Join("/", order.Select(n => Path.GetFileName(files[n - 1]))));
            PlayerPrefs.SetString("mingo_adPaths2b", string.Join("|", files));
            PlayerPrefs.SetString("mingo_finalDirectory", Path.GetDirectoryName(files[0]) + "/");
            PlayerPrefs.SetString("mingo_played", string.Join("/", played));
            PlayerPrefs.SetInt("mingo_loopCount", played.Length);
            PlayerPrefs.SetFloat("mingo_clipLength", 1);
        }

        /// <summary>
        /// Reads the card's line, card 1 being the first line, drops the first field and parses the
        /// rest as song numbers; grid cells 0 to 23 show these, and 24 is the free centre.
        /// </summary>
        static int[] Card(Run run, int number) => File.ReadLines(run.PathOf("SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"))
            .ElementAt(number - 1).Split(',').Skip(1).Select(int.Parse).ToArray();

        /// <summary>The cells of the grid now shown in that colour (hex), "24" the free centre.</summary>
        static int[] Cells(Run run, string color) =>
            Enumerable.Range(0, 25).Where(i => run["MingoMain.BoxesColor[" + i + "]"].StartsWith("shown #" + color)).ToArray();

        /// <summary>
        /// Splits the last FinalList1 log on both separators and keeps every second piece: a line
        /// such as FinalList1 = 17, FinalList2 = 42 gives 17 and 42.
        /// </summary>
        static string[] Winners(Run run) => run.Logs.Last(l => l.StartsWith("FinalList1")).Split(new[] { " = ", ", " }, System.StringSplitOptions.None).Where((_, i) => i % 2 == 1).ToArray();

        [Fact]
        public void CheckACard_ShowsItsTitlesAndMarksThePlayedCellsOneByOne()
        {
            using (var run = new Run())
            {
                Cleaned(run);
                run.Do("open MingoMain", "set MingoMain.Line on", "type MingoMain.clipLengthInput 1", "type MingoMain.delayInput 1");
                // Thirty seconds of 1-second clips plays some songs, which are read back from
                // mingo_played, and the first card that holds at least two of them is chosen.
                run.Do("pick MingoMain.myDropDown 1", "call MingoMain.PlayGame", "wait 30", "call MingoMain.Pause");
                int[] played = PlayerPrefs.GetString("mingo_played").Split('/').Select(int.Parse).ToArray();
                int number = Enumerable.Range(1, 1000).First(n => Card(run, n).Intersect(played).Count() >= 2);
                int[] card = Card(run, number);

                run.Do("type MingoMain.CardNumberInput", "call MingoMain.StartCheckCard");
                Assert.Empty(Cells(run, "0000FF"));
                run.Do("type MingoMain.CardNumberInput 1001", "call MingoMain.StartCheckCard");
                Assert.Equal("\"Invalid Card Number (1 - 1000)\"", run["MingoMain.errorText"]);
                run.Do("set MingoMain.Line off", "type MingoMain.CardNumberInput " + number, "call MingoMain.StartCheckCard");
                Assert.Equal("\"Choose a Bingo Pattern!\"", run["MingoMain.errorText"]);

                // After 0.35 s the titles of all 24 song cells are shown but only two cells are
                // blue; the marks build up over the next 8 s until every played cell and the
                // centre, 24, are blue.
                run.Do("set MingoMain.Line on", "call MingoMain.StartCheckCard", "wait 0.35");
                Assert.Equal(Enumerable.Range(0, 24).Select(i => "\"Song " + card[i] + "\""), Enumerable.Range(0, 24).Select(i => run["MingoMain.miniBoxes[" + i + "]"]));
                Assert.Equal("shown", run["MingoMain.Screen2CardToCheckImage"]);
                Assert.Equal(2, Cells(run, "0000FF").Length);
                run.Do("wait 8");
                Assert.Equal(Enumerable.Range(0, 24).Where(i => played.Contains(card[i])).Append(24).OrderBy(i => i), Cells(run, "0000FF"));
            }
        }

        [Fact]
        public void CardPatterns_FlashTheFirstCompleteOneGreenOrRedAndStoreTheWinner()
        {
            using (var run = new Run())
            {
                string[] files = Cleaned(run);
                int[] card = Card(run, 1);
                // Row 0, cells 5 and 6, 17, 19 and 23 of card 1 played; then song 2, not on the card.
                Saved(files, new[] { 0, 1, 2, 3, 4, 5, 6, 17, 19, 23 }.Select(c => card[c]).ToArray(), 2);
                // Starting and pausing at once leaves the saved songs as the played ones while the
                // checks run.
                run.Do("open MingoMain", "call MingoMain.RecoverSave", "call MingoMain.PlayGame", "wait 0.5", "call MingoMain.Pause");

                // Expected green cells per pattern in the grid's numbering, where 0, 4, 19 and 23
                // are the corners and 24 is the centre; each toggle is turned off again, so only
                // one pattern is active per check.
                var patterns = new[] { ("Line", "0,1,2,3,4"), ("Diagonal", "0,6,17,23,24"), ("FourCorner", "0,4,19,23"), ("Stamp", "0,1,5,6") };
                foreach (var (pattern, cells) in patterns)
                {
                    run.Do("set MingoMain." + pattern + " on", "type MingoMain.CardNumberInput 1", "call MingoMain.StartCheckCard", "wait 8", "set MingoMain." + pattern + " off");
                    Assert.Equal(cells, string.Join(",", Cells(run, "00FF00")));
                }
                Assert.Equal("\"Song " + card[0] + "\"", run["MingoMain.Boxes[0]"]);

                // Coverall is incomplete, so nothing turns green, and the card number input is
                // cleared after the check.
                run.Do("set MingoMain.CoverallToggle on", "type MingoMain.CardNumberInput 1", "call MingoMain.StartCheckCard", "wait 8");
                Assert.Empty(Cells(run, "00FF00"));
                Assert.Equal("input \"\"", run["MingoMain.CardNumberInput"]);
                // With CleanCheck on, the same complete row 0 shows red instead of green.
                run.Do("set MingoMain.CoverallToggle off", "set MingoMain.Line on", "set MingoMain.CleanCheck on",
                    "type MingoMain.CardNumberInput 1", "call MingoMain.StartCheckCard", "wait 8");
                Assert.Equal("0,1,2,3,4", string.Join(",", Cells(run, "FF0000")));

                // The left Crazy T: the left column and the middle row.
                run.Restart();
                // The cells played are 0, 5, 10, 14 and 19 for the left column and 11 to 13 for
                // the middle row; the green result also includes the centre, 24.
                Saved(files, new[] { 0, 5, 10, 14, 19, 11, 12, 13 }.Select(c => card[c]).ToArray(), 2);
                run.Do("open MingoMain", "call MingoMain.RecoverSave", "call MingoMain.PlayGame", "wait 0.5", "call MingoMain.Pause",
                    "set MingoMain.CleanCheck off", "set MingoMain.CrazyT on", "type MingoMain.CardNumberInput 1", "call MingoMain.StartCheckCard", "wait 8");
                Assert.Equal("0,5,10,11,12,13,14,19,24", string.Join(",", Cells(run, "00FF00")));

                // Coverall with all of card 1 played, the last song on it: green, and stored as a winner.
                run.Restart();
                // Card 1 completes on the song being played, since all of its songs but the last
                // are played and the last is next; with AllWinNerfTgl and PreviousWinNerfTgl on,
                // card 1 is stored in both AllWinners and PreviousWinner.
                Saved(files, card.Take(23).ToArray(), card[23]);
                run.Do("open MingoMain", "set MingoMain.CoverallToggle on", "set MingoMain.CleanCheck on", "set MingoMain.AllWinNerfTgl on", "set MingoMain.PreviousWinNerfTgl on",
                    "call MingoMain.RecoverSave", "call MingoMain.PlayGame", "wait 0.5", "call MingoMain.Pause",
                    "type MingoMain.CardNumberInput 1", "call MingoMain.StartCheckCard", "wait 12");
                Assert.Equal(25, Cells(run, "00FF00").Length);
                Assert.Equal("1", PlayerPrefs.GetString("AllWinners"));
                Assert.Equal("1", PlayerPrefs.GetString("PreviousWinner"));
            }
        }

        [Fact]
        public void SteerTheWinners_KeepsAnOrderWithTwoWinsOneAfterTheOtherAndSkipsExcludedCards()
        {
            using (var run = new Run())
            {
                Cleaned(run);
                run.Do("open MingoMain", "set MingoMain.Line on", "set MingoMain.Reducer on", "type MingoMain.CardsFrom1 1",
                    "type MingoMain.CardsTo1 50", "call MingoMain.SubmitInput4");
                run.Do("pick MingoMain.myDropDown 1", "wait 30");

                // The kept order has two winning song positions, the first before the second, and
                // the second is also saved as WinSongCount2.
                string[] wins = run["MingoMain.WinningSongIndicator"].Trim('"').Split(", ");
                Assert.True(int.Parse(wins[0]) < int.Parse(wins[1]));
                Assert.Equal(int.Parse(wins[1]), PlayerPrefs.GetInt("WinSongCount2"));
                Assert.StartsWith("75 lines", run["MingoMain.TextLineHolder"]);
                Assert.Equal("button", run["MingoMain.StartBtn"]);
                string[] first = Winners(run);
                Assert.NotEqual(first[0], first[1]);

                // The first winner is excluded, then the playlist is picked again through Select
                // so that a new order is built, and that order must not name the excluded card.
                run.Do("type MingoMain.ExcludeCardNumber " + first[0], "call MingoMain.SubmitInput6 AddBtn", "pick MingoMain.myDropDown 0");
                run.Do("pick MingoMain.myDropDown 1", "wait 30");
                Assert.DoesNotContain(first[0], Winners(run));
            }
        }

        [Fact]
        public void SteeringRules_RangesExclusionsAndAPreviousWinnerAtHundredPercent()
        {
            using (var run = new Run())
            {
                Cleaned(run);
                run.Do("open MingoMain", "set MingoMain.Reducer on");
                // Each range is refused: a from above the to, an empty from, and a from of 0; Dot1
                // stays hidden each time.
                foreach (var (from, to) in new[] { ("9", "3"), ("", "3"), ("0", "5") })
                {
                    run.Do("type MingoMain.CardsFrom1 " + from, "type MingoMain.CardsTo1 " + to, "call MingoMain.SubmitInput4");
                    Assert.Equal("\"Incorrect Card Range!\"", run["MingoMain.errorText"]);
                    Assert.Equal("hidden", run["MingoMain.Dot1"]);
                }
                run.Do("pick MingoMain.myDropDown 1");
                Assert.Equal("\"Bingo reduction card ranges invalid.\"", run["MingoMain.errorText"]);
                Assert.StartsWith("0 [", run["MingoMain.myDropDown"]);
                // A 400-card range is accepted with a warning, and the pick then fails only
                // because no pattern is chosen.
                run.Do("type MingoMain.CardsFrom1 1", "type MingoMain.CardsTo1 400", "call MingoMain.SubmitInput4");
                Assert.Equal("\"Large card pool. Expect loading delay.\"", run["MingoMain.errorText"]);
                run.Do("pick MingoMain.myDropDown 1");
                Assert.Equal("\"Select at least one Winning Pattern\"", run["MingoMain.errorText"]);

                // Excluding 900, outside 1 to 400, fails. The others are kept and saved sorted, so
                // after 12 is removed the list reads 5,30 even though 30 was added first, and it
                // comes back after a restart.
                foreach (string card in new[] { "30", "5", "12", "900" }) run.Do("type MingoMain.ExcludeCardNumber " + card, "call MingoMain.SubmitInput6 AddBtn");
                Assert.Equal("\"Card to exclude not in range!\"", run["MingoMain.errorText"]);
                run.Do("type MingoMain.ExcludeCardNumber 12", "call MingoMain.SubmitInput6 RemoveBtn");
                Assert.Equal("5,30", PlayerPrefs.GetString("ExcludeCardList"));
                run.Restart();
                run.Do("open MingoMain");
                Assert.Equal("2 lines: 5 | 30", run["MingoMain.ExcludeCardList"]);
                run.Do("call MingoMain.SubmitInput6 ClearAllBtn");
                Assert.Equal("0 lines", run["MingoMain.ExcludeCardList"]);

                // At 100 percent each order that a previous winner wins is reshuffled: with cards 1-35 of
                // 1-50 previous winners, the order kept has two winners above 35.
                run.Do("type MingoMain.CardsTo1 50", "call MingoMain.SubmitInput4", "set MingoMain.Line on", "set MingoMain.PreviousWinNerfTgl on",
                    "type MingoMain.PreviousPercentReductionText 100", "call MingoMain.SubmitInput7 1");
                // Cards 1 to 35 are written straight in as previous winners; after the restart the
                // screen reads them together with the range and percent submitted above.
                PlayerPrefs.SetString("PreviousWinner", string.Join("/", Enumerable.Range(1, 35)));
                run.Restart();
                run.Do("open MingoMain", "set MingoMain.Line on", "pick MingoMain.myDropDown 1");
                // Start stays hidden until an order is kept.
                for (int second = 0; second < 200 && !run.Logs.Any(l => l.StartsWith("FinalList1")); second++)
                {
                    Assert.Equal("button (hidden)", run["MingoMain.StartBtn"]);
                    run.Do("wait 1");
                }
                // Every kept winner is above 35, and each logged check at PreviousPercent 100 is
                // matched by one Reshuffling log.
                Assert.All(Winners(run), card => Assert.True(int.Parse(card) > 35, card));
                Assert.Equal(run.Logs.Count(l => l.EndsWith("PreviousPercent = 100")), run.Logs.Count(l => l == "Reshuffling..."));

                // One card in range never gives two winners: every order is reshuffled.
                run.Do("type MingoMain.CardsTo1 1", "call MingoMain.SubmitInput4", "pick MingoMain.myDropDown 0", "pick MingoMain.myDropDown 1", "wait 5");
                Assert.DoesNotContain(run.Logs, l => l.Contains("Exception"));
                Assert.Equal("button (hidden)", run["MingoMain.StartBtn"]);
            }
        }
    }
}
