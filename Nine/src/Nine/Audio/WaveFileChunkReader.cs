/*
 * Reads a RIFF/WAVE header from a seekable stream, checking the RIFF and WAVE tags and then
 * walking chunks until the data chunk, keeping the fmt chunk's fields in WaveFormat. After a data
 * chunk is found, the stream is left at its first sample byte. Bad tags or a missing fmt chunk
 * raise FormatException.
 */
using System;
using System.IO;

namespace Nine.Audio
{
    /// <summary>
    /// The format chunk of a WAV file.
    /// </summary>
    public class WaveFormat
    {
        public short Encoding { get; set; }
        public short Channels { get; set; }
        public int SampleRate { get; set; }
        public int AverageBytesPerSecond { get; set; }
        public short BlockAlign { get; set; }
        public short BitsPerSample { get; set; }
    }

    /// <summary>
    /// Reads a RIFF/WAVE header up to the start of the data chunk.
    /// </summary>
    public class WaveFileChunkReader
    {
        public WaveFormat WaveFormat { get; private set; }

        public void ReadWaveHeader(Stream stream)
        {
            var reader = new BinaryReader(stream);
            if (reader.ReadInt32() != ChunkIdentifier.ChunkIdentifierToInt32("RIFF"))
                throw new FormatException("Not a WAVE file - no RIFF header");
            reader.ReadInt32(); // riff size
            if (reader.ReadInt32() != ChunkIdentifier.ChunkIdentifierToInt32("WAVE"))
                throw new FormatException("Not a WAVE file - no WAVE header");

            var format = ChunkIdentifier.ChunkIdentifierToInt32("fmt ");
            var data = ChunkIdentifier.ChunkIdentifierToInt32("data");
            // Runs only while a full 8-byte chunk header remains, so a file with no data chunk
            // ends the loop at the stream's end.
            while (stream.Position + 8 <= stream.Length)
            {
                var id = reader.ReadInt32();
                var length = reader.ReadInt32();
                if (id == data)
                    break;
                // Odd-length chunks carry one pad byte. For example, a 17-byte chunk whose body
                // starts at 20 gives next = 38.
                var next = stream.Position + length + (length & 1);
                if (id == format)
                {
                    WaveFormat = new WaveFormat
                    {
                        Encoding = reader.ReadInt16(),
                        Channels = reader.ReadInt16(),
                        SampleRate = reader.ReadInt32(),
                        AverageBytesPerSecond = reader.ReadInt32(),
                        BlockAlign = reader.ReadInt16(),
                        BitsPerSample = reader.ReadInt16(),
                    };
                }
                // Skips any fmt bytes beyond the 16 read above.
                stream.Position = next;
            }
            if (WaveFormat == null)
                throw new FormatException("Invalid WAV file - No fmt chunk found");
        }
    }
}
