// Stand-in for Unity's audio: an AudioClip holds a decoded MP3's length; an AudioSource's time runs
// while it plays, on the simulated clock (scaled time, so it stops while the game is paused).
using System;

namespace UnityEngine
{
    public enum AudioType { MPEG = 13 }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>A clip of that many samples per channel (silence here), as a scene's audio asset.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = lengthSamples / (float)frequency };

        /// <summary>Decodes an MP3 file (NLayer) to learn its real length.</summary>
        internal static AudioClip FromMp3(string path)
        {
            using (var mpeg = new NLayer.MpegFile(path))
            {
                var buffer = new float[16384];
                long total = 0;
                int read;
                while ((read = mpeg.ReadSamples(buffer, 0, buffer.Length)) > 0) total += read;
                int perChannel = (int)(total / Math.Max(1, mpeg.Channels));
                return new AudioClip
                {
                    name = System.IO.Path.GetFileNameWithoutExtension(path),
                    length = perChannel / (float)mpeg.SampleRate,
                };
            }
        }
    }

    public class AudioSource : Behaviour
    {
        float position, startedAt;
        bool playing, paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying
        {
            get
            {
                if (playing && clip && time >= clip.length) { playing = false; position = 0f; }
                return playing;
            }
        }
        public float time
        {
            get
            {
                float t = playing ? position + (Time.time - startedAt) : position;
                return clip ? Math.Min(t, clip.length) : t;
            }
            set { position = value; startedAt = Time.time; }
        }
        public void Play() { if (!paused) position = 0f; paused = false; startedAt = Time.time; playing = clip; }
        public void Pause() { if (!playing) return; position = time; playing = false; paused = true; }
        public void Stop() { playing = paused = false; position = 0f; }
    }
}
