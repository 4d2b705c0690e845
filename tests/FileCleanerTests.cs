/*
 * Checks the playlist cleaner scene: a picked folder must hold exactly 75 MP3s before Clean is
 * shown. Clean walks the files and stops at a popup for any file whose name lacks the "Artist -
 * Title" form, whose tags are missing or whose name disagrees with its tags. What is typed in the
 * popup is checked before the walk resumes. At the end each file is renamed to its tags and
 * numbered by its place in the folder's order. Clean1a only numbers the tracks, with no checks.
 * Playlist and Tags build and read the test files with TagLib.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace MingoTests
{
    public class FileCleanerTests
    {
        /// <summary>
        /// Playlist folders live here, relative to the Run's root.
        /// </summary>
        const string Playlists = "SyteTo/Mingo/MingoPlaylists/";

        /// <summary>
        /// Opens the file only long enough to read its tag.
        /// </summary>
        static TagLib.Tag Tags(string path) { using (var f = TagLib.File.Create(path)) return f.Tag; }

        /// <summary>A playlist of 0.1 s songs "Artist n - Song n.mp3", tagged, n from 1 to count.</summary>
        static string Playlist(Run run, string name, int count) => Media.Playlist(run.PathOf(Playlists + name), count, 0.1);

        [Fact]
        public void CleanPlaylist_BadNameStopsAtPopupThenFileRenamedAndTracksNumbered_DashInTitleMatches()
        {
            using (var run = new Run())
            {
                // 73 well-formed songs plus two more below make the required 75.
                string folder = Playlist(run, "Party", 73);
                // A title that itself holds " - " must still match its name, so this file passes
                // without a popup.
                Media.Mp3(Path.Combine(folder, "Artist 74 - Song - Live.mp3"), 0.1, "Song - Live", "Artist 74");
                // This name has no " - ", so the walk stops here.
                Media.Mp3(Path.Combine(folder, "track75.mp3"), 0.1, "Song 75", "Artist 75");

                run.Do("open FileCleaner", "pick FileCleaner.myDropDown1 1");
                // Option 0 is "Select", so the first folder is option 1.
                Assert.Equal("1 [Select | Party]", run["FileCleaner.myDropDown1"]);
                Assert.StartsWith("shown", run["FileCleaner.CleanButton"]);

                // The wait lets the walk reach the bad file and open the popup.
                run.Do("call FileCleaner.Clean", "wait 3");
                Assert.StartsWith("shown", run["FileCleaner.PopupOptions"]);
                Assert.Contains("with file name \"track75\", appears to have an incorrect naming convention.", run["FileCleaner.PopupText"]);

                // The typed title and artist are taken as the file's tags, and closing the popup
                // resumes the walk to its end.
                run.Do("type FileCleaner.PopupTitle Song 75", "type FileCleaner.PopupArtist Artist 75",
                    "call FileCleaner.ClosePopupOptions", "wait 3.5");
                Assert.Equal("\"Done.\"", run["FileCleaner.errorText"]);
                Assert.StartsWith("hidden", run["FileCleaner.PopupOptions"]);
                // The bad file is renamed from the typed tags to "Artist 75 - Song 75.mp3".
                Assert.False(File.Exists(Path.Combine(folder, "track75.mp3")));

                // Every file keeps only its title, artist and track: its place in the folder's order.
                string[] files = Directory.GetFiles(folder, "*.*3");
                // The "*.*3" pattern picks up the .mp3 files.
                Assert.Equal(75, files.Length);
                for (int i = 0; i < files.Length; i++)
                {
                    TagLib.Tag tag = Tags(files[i]);
                    // Tracks run 1 to 75 in Directory.GetFiles order.
                    Assert.Equal((uint)(i + 1), tag.Track);
                    Assert.Equal(tag.FirstPerformer + " - " + tag.Title, Path.GetFileNameWithoutExtension(files[i]));
                }
                Assert.Equal("Song 75", Tags(Path.Combine(folder, "Artist 75 - Song 75.mp3")).Title);
            }
        }

        [Fact]
        public void ChooseFolder_NeedsExactly75_AndClean1aNumbersWithoutChecks()
        {
            using (var run = new Run())
            {
                // One file too many hides Clean.
                string folder = Playlist(run, "Party", 76);
                run.Do("open FileCleaner", "pick FileCleaner.myDropDown1 1");
                Assert.Equal("\"Too many MP3s found in round. Should be exactly 75.\"", run["FileCleaner.errorText"]);
                Assert.StartsWith("hidden", run["FileCleaner.CleanButton"]);

                // Deleting two of the 76 leaves 74, one too few.
                File.Delete(Path.Combine(folder, "Artist 75 - Song 75.mp3"));
                File.Delete(Path.Combine(folder, "Artist 76 - Song 76.mp3"));
                // Going through Select and back runs the count check again on the changed folder.
                run.Do("pick FileCleaner.myDropDown1 0", "pick FileCleaner.myDropDown1 1");
                Assert.Equal("\"Not enough MP3s found in round. Should be exactly 75.\"", run["FileCleaner.errorText"]);
                // The count error clears itself after a few seconds.
                run.Do("wait 4");
                Assert.Equal("\"\"", run["FileCleaner.errorText"]);

                // A name that the checked pass would stop at goes through Clean1a untouched.
                Media.Mp3(Path.Combine(folder, "odd name.mp3"), 0.1, "Song 75", "Artist 75", 9);
                // Adding "odd name.mp3", tagged track 9, brings the count back to 75, and Clean is
                // shown again.
                run.Do("pick FileCleaner.myDropDown1 0", "pick FileCleaner.myDropDown1 1");
                Assert.StartsWith("shown", run["FileCleaner.CleanButton"]);
                // Clean1a finishes at once, with no wait and no popup.
                run.Do("call FileCleaner.Clean1a");
                Assert.Equal("\"Done.\"", run["FileCleaner.errorText"]);
                string[] files = Directory.GetFiles(folder, "*.*3");
                Assert.Contains(Path.Combine(folder, "odd name.mp3"), files);
                // Every track is renumbered by folder order, so the odd file's own track 9 is
                // replaced too.
                for (int i = 0; i < files.Length; i++) Assert.Equal((uint)(i + 1), Tags(files[i]).Track);
            }
        }

        [Fact]
        public void ChooseFolder_DottedNameOpens_AndThenAWrongCountHidesClean()
        {
            using (var run = new Run())
            {
                Playlist(run, "Party Vol.2", 75);
                Playlist(run, "Short", 74);
                // Options follow the folder listing after the leading "Select", hence the index
                // plus 1.
                var names = Directory.GetDirectories(run.PathOf(Playlists)).Select(Path.GetFileName).ToList();
                // A dot in the folder name does not stop it from opening with 75 songs.
                run.Do("open FileCleaner", "pick FileCleaner.myDropDown1 " + (names.IndexOf("Party Vol.2") + 1));
                Assert.StartsWith("shown", run["FileCleaner.CleanButton"]);
                // A second pick of a folder with 74 songs hides Clean again.
                run.Do("pick FileCleaner.myDropDown1 " + (names.IndexOf("Short") + 1));
                Assert.StartsWith("hidden", run["FileCleaner.CleanButton"]);
            }
        }

        [Fact]
        public void Popup_MissingTagsOrNameMismatch_SuggestsFromName_RefusesEmptyAndBadCharacters()
        {
            using (var run = new Run())
            {
                string folder = Playlist(run, "Party", 74);
                // A file with no title or artist tags.
                Media.Mp3(Path.Combine(folder, "Nobody - Nothing.mp3"), 0.1);
                run.Do("open FileCleaner", "pick FileCleaner.myDropDown1 1", "call FileCleaner.Clean", "wait 3");
                Assert.Contains("\"Nobody - Nothing\", appears to be missing required title and/or artist meta data.", run["FileCleaner.PopupText"]);
                // The popup fills its fields by splitting the file name at " - ": the title after
                // it, the artist before it.
                Assert.Equal("input \"Nothing\"", run["FileCleaner.PopupTitle"]);
                Assert.Equal("input \"Nobody\"", run["FileCleaner.PopupArtist"]);

                // Each character that a Windows file name cannot hold is refused with the same
                // message.
                foreach (string bad in new[] { "/", "\\", "?", ":", "*", "\"", "<", ">", "|" })
                {
                    run.Do("type FileCleaner.PopupArtist AC" + bad + "DC", "call FileCleaner.ClosePopupOptions");
                    Assert.Equal("\"Title and Artist cannot contain / \\ ? : * \" < > |\"", run["FileCleaner.errorText"]);
                }
                // An empty artist is refused, and the file keeps its old name.
                run.Do("type FileCleaner.PopupArtist", "call FileCleaner.ClosePopupOptions");
                Assert.Equal("\"Title and Artist must be included for this file.\"", run["FileCleaner.errorText"]);
                Assert.True(File.Exists(Path.Combine(folder, "Nobody - Nothing.mp3")));

                // Meanwhile another file's name stops matching its tags: the next pass stops there.
                File.Move(Path.Combine(folder, "Artist 5 - Song 5.mp3"), Path.Combine(folder, "Artist 5 - Wrong.mp3"));
                // A valid artist lets the walk go on: the file gets the tags and is renamed after
                // them, then the next pass stops at the renamed Artist 5 file.
                run.Do("type FileCleaner.PopupArtist Somebody", "call FileCleaner.ClosePopupOptions", "wait 3");
                TagLib.Tag fixedTags = Tags(Path.Combine(folder, "Somebody - Nothing.mp3"));
                Assert.Equal(new[] { "Nothing", "Somebody" }, new[] { fixedTags.Title, fixedTags.FirstPerformer });
                // Here the name no longer matches the tags, and the popup suggests the title and
                // artist taken from the name.
                Assert.Contains("\"Artist 5 - Wrong\", does not match the meta data title and artist.", run["FileCleaner.PopupText"]);
                Assert.Equal("input \"Wrong\"", run["FileCleaner.PopupTitle"]);
                Assert.Equal("input \"Artist 5\"", run["FileCleaner.PopupArtist"]);
            }
        }
    }
}
