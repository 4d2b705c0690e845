// Stands in for NAudio's Mp3FileReader (package NAudio, Windows only: its constructor needs the
// ACM codec in Msacm32.dll). This one is a Mp3FileReaderBase from NAudio.Core whose frame
// decompressor hands each MP3 frame on to NLayer's managed decoder, so it runs on Linux.
// Frames (ReadNextFrame, Mp3Frame.RawData), TotalTime, CurrentTime and Read() work as NAudio's;
// Read() gives 32-bit IEEE float samples at the file's sample rate and channel count.
using System;
using NLayer;

namespace NAudio.Wave
{
    /// <summary>Reads an MP3 file frame by frame or as decoded samples (32-bit float).</summary>
    public class Mp3FileReader : Mp3FileReaderBase
    {
        /// <summary>Opens an MP3 file.</summary>
        public Mp3FileReader(string mp3FileName)
            : base(mp3FileName, CreateFrameDecompressor)
        {
        }

        /// <summary>The frame decompressor this reader uses: NLayer, giving 32-bit float.</summary>
        public static IMp3FrameDecompressor CreateFrameDecompressor(WaveFormat mp3Format)
        {
            return new NLayerFrameDecompressor(mp3Format);
        }
    }

    /// <summary>
    /// Decodes NAudio Mp3Frames with NLayer's MpegFrameDecoder into interleaved 32-bit IEEE float
    /// samples, at the sample rate and channel count of the MP3 format it is made for.
    /// </summary>
    public sealed class NLayerFrameDecompressor : IMp3FrameDecompressor
    {
        readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
        readonly int channels;
        // Room for the largest frame: 1152 samples per channel, two channels.
        readonly float[] samples = new float[1152 * 2];

        public NLayerFrameDecompressor(WaveFormat mp3Format)
        {
            if (mp3Format == null) throw new ArgumentNullException(nameof(mp3Format));
            channels = mp3Format.Channels;
            OutputFormat = WaveFormat.CreateIeeeFloatWaveFormat(mp3Format.SampleRate, channels);
            if (channels == 1) decoder.StereoMode = StereoMode.DownmixToMono;
        }

        public WaveFormat OutputFormat { get; }

        /// <summary>Decodes one frame into dest at destOffset; returns the number of bytes written.</summary>
        public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset)
        {
            if (frame == null || frame.RawData == null) return 0;
            int count = decoder.DecodeFrame(new FrameBits(frame), samples, 0);
            if (count <= 0)
            {
                // NLayer gives nothing for a frame whose bit reservoir reaches back before the
                // first frame it saw (a clip cut from a longer file starts so): a frame of
                // silence keeps the output as long as Length and TotalTime say.
                count = Math.Min(frame.SampleCount * channels, samples.Length);
                Array.Clear(samples, 0, count);
            }
            else if (channels == 2 && frame.ChannelMode == ChannelMode.Mono)
            {
                // A mono frame in a stereo stream: both channels get the same sample.
                for (int i = count - 1; i >= 0; i--)
                {
                    samples[2 * i] = samples[i];
                    samples[2 * i + 1] = samples[i];
                }
                count *= 2;
            }

            int bytes = count * sizeof(float);
            Buffer.BlockCopy(samples, 0, dest, destOffset, bytes);
            return bytes;
        }

        /// <summary>Forgets the decoder's state (after a reposition).</summary>
        public void Reset()
        {
            decoder.Reset();
        }

        public void Dispose()
        {
        }

        /// <summary>NLayer's view of one NAudio frame: header fields and a bit reader over RawData.</summary>
        sealed class FrameBits : IMpegFrame
        {
            readonly Mp3Frame frame;
            readonly byte[] data;
            readonly int start;    // first bit after the 4-byte header and the 2-byte CRC, if any
            readonly int end;      // bits in the frame
            readonly bool corrupted;
            int bit;

            public FrameBits(Mp3Frame frame)
            {
                this.frame = frame;
                data = frame.RawData;
                start = (frame.CrcPresent ? 6 : 4) * 8;
                end = Math.Min(data.Length, frame.FrameLength > 0 ? frame.FrameLength : data.Length) * 8;
                bit = start;
                corrupted = frame.CrcPresent && !CrcMatches();
            }

            public int SampleRate => frame.SampleRate;
            public int SampleRateIndex => (data[2] >> 2) & 0x3;
            public int FrameLength => frame.FrameLength;
            public int BitRate => frame.BitRate;
            public int SampleCount => frame.SampleCount;
            public int BitRateIndex => frame.BitRateIndex;
            public int ChannelModeExtension => frame.ChannelExtension;
            public bool IsCopyrighted => frame.Copyright;
            public bool HasCrc => frame.CrcPresent;
            // A Layer III frame whose CRC fails reads as all zero bits: a frame of silence.
            public bool IsCorrupted => corrupted;

            public NLayer.MpegVersion Version
            {
                get
                {
                    switch (frame.MpegVersion)
                    {
                        case NAudio.Wave.MpegVersion.Version1: return NLayer.MpegVersion.Version1;
                        case NAudio.Wave.MpegVersion.Version2: return NLayer.MpegVersion.Version2;
                        case NAudio.Wave.MpegVersion.Version25: return NLayer.MpegVersion.Version25;
                        default: return NLayer.MpegVersion.Unknown;
                    }
                }
            }

            public NLayer.MpegLayer Layer
            {
                get
                {
                    switch (frame.MpegLayer)
                    {
                        case NAudio.Wave.MpegLayer.Layer1: return NLayer.MpegLayer.LayerI;
                        case NAudio.Wave.MpegLayer.Layer2: return NLayer.MpegLayer.LayerII;
                        case NAudio.Wave.MpegLayer.Layer3: return NLayer.MpegLayer.LayerIII;
                        default: return NLayer.MpegLayer.Unknown;
                    }
                }
            }

            public MpegChannelMode ChannelMode
            {
                get
                {
                    switch (frame.ChannelMode)
                    {
                        case NAudio.Wave.ChannelMode.JointStereo: return MpegChannelMode.JointStereo;
                        case NAudio.Wave.ChannelMode.DualChannel: return MpegChannelMode.DualChannel;
                        case NAudio.Wave.ChannelMode.Mono: return MpegChannelMode.Mono;
                        default: return MpegChannelMode.Stereo;
                    }
                }
            }

            public void Reset()
            {
                bit = start;
            }

            // Layer III's CRC-16 (polynomial 0x8005, start 0xFFFF) covers header bytes 2-3 and the
            // side information; the CRC of Layers I and II is not checked.
            bool CrcMatches()
            {
                if (frame.MpegLayer != NAudio.Wave.MpegLayer.Layer3) return true;
                bool mono = frame.ChannelMode == NAudio.Wave.ChannelMode.Mono;
                int sideInfo = frame.MpegVersion == NAudio.Wave.MpegVersion.Version1 ? (mono ? 17 : 32) : (mono ? 9 : 17);
                if (data.Length < 6 + sideInfo) return false;
                int crc = 0xFFFF;
                for (int i = 2; i < 6 + sideInfo; i++)
                {
                    if (i == 4) i = 6;   // skip the stored CRC
                    for (int b = 7; b >= 0; b--)
                    {
                        bool top = ((crc >> 15) & 1) != ((data[i] >> b) & 1);
                        crc = (crc << 1) & 0xFFFF;
                        if (top) crc ^= 0x8005;
                    }
                }
                return crc == ((data[4] << 8) | data[5]);
            }

            /// <summary>The next bitCount bits, most significant first; -1 past the frame's end.</summary>
            public int ReadBits(int bitCount)
            {
                if (bitCount < 0 || bitCount > 32) throw new ArgumentOutOfRangeException(nameof(bitCount));
                if (bit + bitCount > end) return -1;
                if (corrupted) { bit += bitCount; return 0; }
                int value = 0;
                for (int i = 0; i < bitCount; i++, bit++)
                    value = (value << 1) | ((data[bit >> 3] >> (7 - (bit & 7))) & 1);
                return value;
            }
        }
    }
}
