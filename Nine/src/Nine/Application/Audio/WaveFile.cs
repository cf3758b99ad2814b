/*
 * Gets a wave stream's duration from its header's average bytes per second and restores the stream
 * position. For example, 176400 bytes at 88200 bytes per second gives 2 seconds.
 */
using System;
using System.IO;

namespace Nine.Application.Audio
{
	/// <summary>
	/// Represents a Wave file
	/// </summary>
	public class WaveFile
    {
		public static TimeSpan GetDuration(Stream stream)
		{
			// Store pos of stream to reset later
			var streamStartPos = stream.Position;
			var reader = new WaveFileChunkReader();
			// Read wave
			reader.ReadWaveHeader(stream);
            // Reset pos
			stream.Seek(streamStartPos, SeekOrigin.Begin);
            // Return duration
			return TimeSpan.FromSeconds(stream.Length / (double)reader.WaveFormat.AverageBytesPerSecond);
		}
    }
}
