// Stand-in for Mono.Android's Android.Media.MediaPlayer: plays a WAV file (no speaker here: it
// keeps time) and raises Completion on the main thread when the sound has run its length.
using System;
using System.IO;
using System.Threading;
using Android.App;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        string _path;
        Timer _timer;

        /// <summary>Length in milliseconds, known once prepared.</summary>
        public int Duration { get; private set; }

        public bool IsPlaying => _timer != null;

        /// <summary>The file being played, once a source is set.</summary>
        public string DataSource => _path;

        public event EventHandler Completion;

        /// <summary>A file path or file:// address.</summary>
        public void SetDataSource(string path)
        {
            _path = path != null && path.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(path).LocalPath : path;
        }

        public void Prepare()
        {
            try
            {
                // Only RIFF/WAVE files can be prepared here, whereas Android's MediaPlayer also
                // decodes formats such as MP3.
                using (var stream = File.OpenRead(_path))
                    Duration = WaveDuration(stream);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                throw new Java.IO.IOException("Prepare failed: " + e.Message);
            }
        }

        public void Start()
        {
            if (_timer != null)
                return;
            var context = SynchronizationContext.Current ?? Host.SynchronizationContext;
            // No sound is played, unlike Android, which outputs it; a one-shot timer only waits
            // out Duration and then posts completion.
            _timer = new Timer(_ => context.Post(__ => Complete(), null), null, Duration, Timeout.Infinite);
        }

        /// <summary>
        /// Start works again straight after Stop here, while Android needs Prepare before a stopped
        /// player restarts.
        /// </summary>
        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void Release() => Stop();

        void Complete()
        {
            if (_timer == null)
                return;
            Stop();
            Completion?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Milliseconds of sound in a RIFF/WAVE stream: the data chunk's size over the byte rate.</summary>
        static int WaveDuration(Stream stream)
        {
            var reader = new BinaryReader(stream, System.Text.Encoding.ASCII);
            if (new string(reader.ReadChars(4)) != "RIFF")
                throw new IOException("not a WAV file");
            reader.ReadInt32();
            if (new string(reader.ReadChars(4)) != "WAVE")
                throw new IOException("not a WAV file");
            var byteRate = 0;
            while (stream.Position + 8 <= stream.Length)
            {
                var id = new string(reader.ReadChars(4));
                var size = reader.ReadInt32();
                if (id == "fmt ")
                {
                    reader.ReadInt16();
                    reader.ReadInt16();
                    reader.ReadInt32();
                    byteRate = reader.ReadInt32();
                    stream.Seek(size - 12, SeekOrigin.Current);
                }
                else if (id == "data")
                {
                    if (byteRate <= 0)
                        throw new IOException("WAV data before its format");
                    return (int)(Math.Min(size, stream.Length - stream.Position) * 1000L / byteRate);
                }
                else
                {
                    stream.Seek(size + (size & 1), SeekOrigin.Current);
                }
            }
            throw new IOException("WAV file without data");
        }
    }
}
