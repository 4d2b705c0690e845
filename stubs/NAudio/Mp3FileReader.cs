// Stands in for NAudio's Mp3FileReader (package NAudio, Windows only: its constructor needs the
// ACM codec in Msacm32.dll). This one is a Mp3FileReaderBase from NAudio.Core that reads frames
// only (ReadNextFrame, Mp3Frame.RawData, CurrentTime, TotalTime), which is all the project uses.
// Its frame decompressor holds only what Mp3FileReaderBase needs to be constructed (the output
// format); it decodes nothing, so Read() is not supported.
using System;

namespace NAudio.Wave
{
    /// <summary>Reads an MP3 file frame by frame.</summary>
    public class Mp3FileReader : Mp3FileReaderBase
    {
        /// <summary>Opens an MP3 file.</summary>
        public Mp3FileReader(string mp3FileName)
            : base(mp3FileName, mp3Format => new FramesOnlyDecompressor(mp3Format))
        {
        }

        /// <summary>Gives Mp3FileReaderBase its output format (32-bit float); decodes nothing.</summary>
        sealed class FramesOnlyDecompressor : IMp3FrameDecompressor
        {
            public FramesOnlyDecompressor(WaveFormat mp3Format)
            {
                OutputFormat = WaveFormat.CreateIeeeFloatWaveFormat(mp3Format.SampleRate, mp3Format.Channels);
            }

            public WaveFormat OutputFormat { get; }

            public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset) =>
                throw new NotSupportedException("This Mp3FileReader stand-in reads frames only");

            public void Reset()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
