using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MingoHost;
using UnityEngine;
using Xunit;

// The working folder, the clock and PlayerPrefs are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MingoTests
{
    /// <summary>
    /// A fresh run of the start in a temporary working folder holding a copy of the shipped SyteTo/.
    /// Lines go through the start's own Stage; Debug.Log lines are collected.
    /// </summary>
    public class Run : IDisposable
    {
        public readonly string Folder;
        public readonly StringWriter Output = new StringWriter();
        public readonly List<string> Logs = new List<string>();
        public Stage Stage;
        readonly string previous = Environment.CurrentDirectory;

        public Run()
        {
            Folder = Path.Combine(Path.GetTempPath(), "mingo-" + Guid.NewGuid().ToString("N"));
            // The shipped data only (what a fresh clone holds), whatever runs of the start left beside it.
            Directory.CreateDirectory(PathOf("SyteTo/SystemFiles/Mingo/Cards"));
            Directory.CreateDirectory(PathOf("SyteTo/BusinessLogo"));
            Directory.CreateDirectory(PathOf("SyteTo/Mingo/MingoCards"));
            File.Copy(Path.Combine(RepoRoot(), "SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"), PathOf("SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv"));
            Environment.CurrentDirectory = Folder;
            Restart();
            Application.logMessageReceived += OnLog;
        }

        void OnLog(string text, string stack, LogType type) => Logs.Add(text);

        /// <summary>Ends the run's objects and clock; PlayerPrefs are reread from the folder, as a new start would.</summary>
        public void Restart()
        {
            Player.Reset();
            SFB.StandaloneFileBrowser.ReadAnswer = () => Answers.Count > 0 ? Answers.Dequeue() : null;
            Stage = new Stage(Output);
        }

        /// <summary>What the file dialogs will read, in order.</summary>
        public readonly Queue<string> Answers = new Queue<string>();

        public void Do(params string[] lines)
        {
            foreach (string line in lines) Assert.True(Stage.Execute(line), line + "\n" + Output);
        }

        public string this[string field] => Stage.State().TryGetValue(field, out string v) ? v : null;

        public string PathOf(string relative) => Path.Combine(Folder, relative);

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Player.Reset();
            Environment.CurrentDirectory = previous;
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        static string RepoRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "SyteTo"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    /// <summary>Test media made on the spot: silent MP3s and PNG images.</summary>
    public static class Media
    {
        /// <summary>
        /// An MP3 of silence: MPEG-1 Layer III frames (128 kbps, 44.1 kHz, 417 bytes, 1152 samples each)
        /// with a zero body, tagged by TagLib when a title or artist is given.
        /// </summary>
        public static string Mp3(string path, double seconds, string title = null, string artist = null, uint track = 0)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            int frames = (int)Math.Ceiling(seconds * 44100 / 1152);
            var frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0xC4;
            using (var file = File.Create(path))
                for (int i = 0; i < frames; i++) file.Write(frame, 0, frame.Length);
            if (title != null || artist != null || track > 0)
                using (var tagged = TagLib.File.Create(path))
                {
                    if (title != null) tagged.Tag.Title = title;
                    if (artist != null) tagged.Tag.Performers = new[] { artist };
                    tagged.Tag.Track = track;
                    tagged.Save();
                }
            return path;
        }

        /// <summary>A playlist folder of silent songs "Artist n - Song n.mp3", tagged with track n.</summary>
        public static string Playlist(string folder, int songs, double seconds)
        {
            for (int n = 1; n <= songs; n++)
                Mp3(Path.Combine(folder, $"Artist {n} - Song {n}.mp3"), seconds, "Song " + n, "Artist " + n, (uint)n);
            return folder;
        }

        public static string Png(string path, int width, int height)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var pixels = Enumerable.Repeat((byte)200, width * height * 4).ToArray();
            using (var file = File.Create(path))
                new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
            return path;
        }
    }
}
