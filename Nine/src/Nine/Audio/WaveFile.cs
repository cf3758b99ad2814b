/*
 * Reads a WAV header to get the average byte rate, puts the stream back where it was, and divides
 * the whole stream length by that rate to give the duration.
 */
using System;
using System.IO;

namespace Nine.Audio
{
    public class WaveFile
    {
        public static TimeSpan GetDuration(Stream stream)
        {
            long position = stream.Position;

            WaveFileChunkReader reader = new WaveFileChunkReader();
            reader.ReadWaveHeader(stream);

            stream.Seek(position, SeekOrigin.Begin);

            // The length includes the header, so a 88,200-byte stream at 44,100 bytes per second
            // gives 2.0 seconds.
            return TimeSpan.FromSeconds((double)(stream.Length) / reader.WaveFormat.AverageBytesPerSecond);
        }
    }
}
