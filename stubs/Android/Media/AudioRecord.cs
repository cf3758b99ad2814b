// Stand-in for Mono.Android's Android.Media.AudioRecord: records 16-bit PCM from the device's
// microphone. The host's microphone is Host.Microphone (a stream of PCM at the recording's format);
// without one it records silence. Read returns as fast as sound would arrive.
using System;
using System.IO;
using System.Threading;
using Android.App;

namespace Android.Media
{
    public enum AudioSource
    {
        Mic = 1,
    }

    public enum ChannelIn
    {
        Mono = 16,
    }

    public enum Encoding
    {
        Pcm16bit = 2,
    }

    public enum RecordState
    {
        Stopped = 1,
        Recording = 3,
    }

    public class AudioRecord : Java.Lang.Object
    {
        readonly int _bytesPerSecond;
        DateTime _startedAt;
        long _bytesRead;

        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            SampleRate = sampleRateInHz;
            _bytesPerSecond = sampleRateInHz * 2;
        }

        public int SampleRate { get; }

        public RecordState RecordingState { get; private set; } = RecordState.Stopped;

        /// <summary>The smallest buffer, in bytes, for a recording in this format: a tenth of a second.</summary>
        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) => sampleRateInHz * 2 / 10;

        public void StartRecording()
        {
            _startedAt = DateTime.UtcNow;
            _bytesRead = 0;
            RecordingState = RecordState.Recording;
        }

        public void Stop() => RecordingState = RecordState.Stopped;

        public void Release() => Stop();

        /// <summary>Waits until that much sound has been recorded; the bytes read, or 0 once stopped.</summary>
        public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            sizeInBytes &= ~1;
            if (RecordingState != RecordState.Recording)
                return 0;
            var due = _startedAt.AddSeconds((double)(_bytesRead + sizeInBytes) / _bytesPerSecond) - DateTime.UtcNow;
            if (due > TimeSpan.Zero)
                Thread.Sleep(due);
            Array.Clear(audioData, offsetInBytes, sizeInBytes);
            var microphone = Host.Microphone;
            if (microphone != null)
            {
                lock (microphone)
                {
                    for (var read = 0; read < sizeInBytes;)
                    {
                        var n = microphone.Read(audioData, offsetInBytes + read, sizeInBytes - read);
                        if (n <= 0)
                            break;
                        read += n;
                    }
                }
            }
            _bytesRead += sizeInBytes;
            return sizeInBytes;
        }
    }
}
