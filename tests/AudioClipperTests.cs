/*
 * Drives the AudioClipper screen through Run scripts of commands such as open, call, type, set,
 * key and wait, then compares each field's shown state, read back as a string. Each test loads a
 * silent tagged MP3 of known length, so positions and clip lengths can be checked in whole
 * seconds. Written clips are reopened with TagLib to check their tags and duration, and Restart
 * shows which settings come back on the next start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace MingoTests
{
    public class AudioClipperTests
    {
        /// <summary>Opens the clipper, loads a silent tagged MP3 of that length and chooses the output folder.</summary>
        static string Load(Run run, double seconds)
        {
            string output = Directory.CreateDirectory(run.PathOf("Clips")).FullName;
            // The MP3 path and then the folder path are queued in the order that the two select
            // calls below take them; the returned folder lets tests find the written clips.
            run.Answers.Enqueue(Media.Mp3(run.PathOf("Music/Long.mp3"), seconds, "Long Song", "The Band"));
            run.Answers.Enqueue(output);
            run.Do("open AudioClipper", "call AudioClipper.SelectFileToEdit", "call AudioClipper.SelectDestinationFolder");
            return output;
        }

        [Fact]
        public void ClipAnMp3_WritesTheChosenSpanAsArtistTitleTagged_NamedWithoutCharactersFilesCannotHold()
        {
            using (var run = new Run())
            {
                string output = Load(run, 12);
                Assert.Equal("\"The Band - Long Song\"", run["AudioClipper.FileTitle"]);
                Assert.Equal("\"00:12\"", run["AudioClipper.TimeLeftText"]);
                Assert.Equal("input \"\"", run["AudioClipper.ClipTitleInput"]);

                // Start 1 and length 10 cut the span from 1 to 11 s of the 12-second file, so the
                // duration is checked between 9.9 and 10.2 s rather than at exactly 10.
                run.Do("type AudioClipper.ClipStartInput 1", "type AudioClipper.ClipLengthInput 10",
                    "type AudioClipper.ClipTitleInput Short Cut", "type AudioClipper.ClipArtistInput The Band",
                    "call AudioClipper.Trim", "wait 1");
                Assert.Equal("\"Clip created successfully!\"", run["AudioClipper.errorText"]);
                // After a clip is made, the title input is cleared but the length stays, and the
                // next clip relies on that.
                Assert.Equal("input \"\"", run["AudioClipper.ClipTitleInput"]);
                Assert.Equal("input \"10\"", run["AudioClipper.ClipLengthInput"]);

                using (var clip = TagLib.File.Create(Path.Combine(output, "The Band - Short Cut.mp3")))
                {
                    Assert.Equal("Short Cut", clip.Tag.Title);
                    Assert.Equal("The Band", clip.Tag.FirstPerformer);
                    Assert.InRange(clip.Properties.Duration.TotalSeconds, 9.9, 10.2);
                }

                // No length is typed here, so the kept 10 s from start 1 is still valid; the slash
                // stays in the title tag but is dropped from the file name, which gives EitherOr.
                run.Do("type AudioClipper.ClipStartInput 1", "type AudioClipper.ClipTitleInput Either/Or",
                    "type AudioClipper.ClipArtistInput Elliott Smith", "call AudioClipper.Trim", "wait 1");
                using (var clip = TagLib.File.Create(Path.Combine(output, "Elliott Smith - EitherOr.mp3")))
                    Assert.Equal("Either/Or", clip.Tag.Title);
            }
        }

        [Fact]
        public void PlayerControls_PlayPauseScrubStop_AndVolumeKept()
        {
            using (var run = new Run())
            {
                Load(run, 12);
                // Two seconds into the 12-second file; the play button reads back hidden while it
                // plays.
                run.Do("call AudioClipper.Play", "wait 2");
                Assert.Equal("\"00:02\"", run["AudioClipper.TimeInText"]);
                Assert.Equal("\"00:09\"", run["AudioClipper.TimeLeftText"]);
                Assert.Equal("button (hidden)", run["AudioClipper.PlayBtn"]);

                // While paused, waiting does not move the position, and the audio player reads
                // back stopped.
                run.Do("call AudioClipper.Pause", "wait 2");
                Assert.Equal("\"00:02\"", run["AudioClipper.TimeInText"]);
                Assert.StartsWith("stopped", run["AudioClipper.AudioPlayer"]);

                // Setting the bar to 0.5 of 12 s moves the position to 6 s, and one more second of
                // play gives 7 s.
                run.Do("set AudioClipper.PlaybackBar 0.5");
                Assert.Equal("\"00:06\"", run["AudioClipper.TimeInText"]);
                run.Do("call AudioClipper.Play", "wait 1");
                Assert.Equal("\"00:07\"", run["AudioClipper.TimeInText"]);

                run.Do("call AudioClipper.Stop");
                Assert.Equal("\"00:00\"", run["AudioClipper.TimeInText"]);
                Assert.Equal("0", run["AudioClipper.PlaybackBar"]);
                Assert.Equal("stopped Long at 0.0 s", run["AudioClipper.AudioPlayer"]);

                // The volume is set, the program restarted and the screen reopened: 0.8 comes
                // back, though the slider itself reads back hidden.
                run.Do("set AudioClipper.VolumeSlider 0.8");
                run.Restart();
                run.Do("open AudioClipper");
                Assert.Equal("0.8 (hidden)", run["AudioClipper.VolumeSlider"]);
            }
        }

        [Fact]
        public void Trim_RefusesEachMissingOrBadInputInOrder()
        {
            using (var run = new Run())
            {
                // A file that is not MP3 data fails to load; Trim then still asks for a file, so
                // the failed load left none chosen.
                File.WriteAllText(run.PathOf("Broken.mp3"), "not an mp3");
                run.Answers.Enqueue(run.PathOf("Broken.mp3"));
                run.Do("open AudioClipper", "call AudioClipper.SelectFileToEdit");
                Assert.Equal("\"This MP3 file could not be loaded.\"", run["AudioClipper.errorText"]);
                run.Do("call AudioClipper.Trim");
                Assert.Equal("\"Please choose an MP3 file to clip from.\"", run["AudioClipper.errorText"]);
                // A real 1-second MP3 whose extension is spelled .Mp3 is refused with a message of
                // its own.
                run.Answers.Enqueue(Media.Mp3(run.PathOf("Music/Song.Mp3"), 1));
                run.Do("call AudioClipper.SelectFileToEdit");
                Assert.Equal("\"Please choose an MP3 file\"", run["AudioClipper.errorText"]);

                Load(run, 12);
                // Each row is typed and then followed by Trim, so the inputs build up and each row
                // fails only at the next check. On the 12-second file, start 13 lies past the end
                // and length 9 is refused outright. Length 10 from start 3 ends at 13, past the
                // end, while start 2 makes the clip end at 12, which passes.
                foreach (var (line, message) in new[]
                {
                    ("type AudioClipper.ClipStartInput", "Please enter a clip start point, in seconds."),
                    ("type AudioClipper.ClipStartInput 0", "The start point is not valid for this file. Must be more than 0 and less than the file play length."),
                    ("type AudioClipper.ClipStartInput 13", "The start point is not valid for this file. Must be more than 0 and less than the file play length."),
                    ("type AudioClipper.ClipStartInput 3", "Please enter a desired clip length."),
                    ("type AudioClipper.ClipLengthInput 9", "Clip length must be more than 10 seconds."),
                    ("type AudioClipper.ClipLengthInput 10", "Clip length will go past the end of the MP3 file. Please adjust settings."),
                    ("type AudioClipper.ClipStartInput 2", "Please include the title of this clip."),
                    ("type AudioClipper.ClipTitleInput Cut", "Please include the artist of this clip."),
                })
                {
                    run.Do(line, "call AudioClipper.Trim");
                    Assert.Equal("\"" + message + "\"", run["AudioClipper.errorText"]);
                }
                // None of the refused Trim calls wrote a file into the output folder.
                Assert.Empty(Directory.GetFiles(run.PathOf("Clips")));
            }
        }

        [Fact]
        public void ClipAtPlayhead_NeedsNoStartInput_AndModeAndLengthRestoredOnNextStart()
        {
            using (var run = new Run())
            {
                // On a 16-second file, bar 0.25 puts the playhead at 4 s. The current-location
                // toggle turns the manual one off, and the 10-second clip from 4 s ends at 14 s,
                // inside the file.
                string output = Load(run, 16);
                run.Do("set AudioClipper.PlaybackBar 0.25", "set AudioClipper.CurrentLocationTgl on");
                Assert.Equal("off", run["AudioClipper.ManualLocationTgl"]);
                run.Do("type AudioClipper.ClipLengthInput 10", "type AudioClipper.ClipTitleInput Cut",
                    "type AudioClipper.ClipArtistInput Band", "call AudioClipper.Trim", "wait 1");
                Assert.Equal("\"Clip created successfully!\"", run["AudioClipper.errorText"]);
                using (var clip = TagLib.File.Create(Path.Combine(output, "Band - Cut.mp3")))
                    Assert.InRange(clip.Properties.Duration.TotalSeconds, 9.9, 10.2);

                // After a restart and a fresh load, the toggle and the length both come back.
                run.Restart();
                Load(run, 16);
                Assert.Equal("on", run["AudioClipper.CurrentLocationTgl"]);
                Assert.Equal("input \"10\"", run["AudioClipper.ClipLengthInput"]);
            }
        }

        [Fact]
        public void TabAndShiftTab_WalkTitleArtistCreateBack()
        {
            using (var run = new Run())
            {
                Load(run, 12);
                run.Do("type AudioClipper.ClipTitleInput Cut");
                // Tab from the title input walks to artist, create and back, then wraps to the
                // title; Shift+Tab from the title goes to back and then to create.
                foreach (string next in new[] { "ArtistInput", "CreateBtn", "BackBtn", "TitleInput" })
                {
                    run.Do("key Tab");
                    Assert.Equal(next, run["EventSystem.selected"]);
                }
                foreach (string next in new[] { "BackBtn", "CreateBtn" })
                {
                    run.Do("key LeftShift Tab");
                    Assert.Equal(next, run["EventSystem.selected"]);
                }
            }
        }
    }
}
