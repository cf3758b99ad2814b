using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Nine
{
    public static class Empty
    {
        public static T[] Array<T>() => System.Array.Empty<T>();
    }
}

namespace System.Threading.Tasks
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets a task run on unobserved: its failure goes to nobody.
        /// </summary>
        public static void Ignore(this Task task)
        {
            task?.ContinueWith(t => { var e = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}

namespace System.IO
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies the stream, reporting the bytes copied so far and the length (0 when unknown).
        /// </summary>
        public static async Threading.Tasks.Task CopyToAsync(this Stream source, Stream destination, int bufferSize, IProgress<Tuple<int, int>> progress)
        {
            var total = source.CanSeek ? (int)source.Length : 0;
            var buffer = new byte[bufferSize];
            int read, copied = 0;
            while ((read = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                await destination.WriteAsync(buffer, 0, read).ConfigureAwait(false);
                copied += read;
                progress?.Report(Tuple.Create(copied, total));
            }
        }
    }
}

namespace System
{
    public static class Tasks
    {
        public static readonly Task Completed = Task.FromResult(0);
    }

    public static class SystemExtensions
    {
        /// <summary>
        /// Trims the ends and folds each run of white space inside into one space.
        /// </summary>
        public static string TrimAll(this string text)
        {
            return Regex.Replace(text.Trim(), @"\s+", " ");
        }

        public static int IndexOf<T>(this IReadOnlyList<T> list, T item)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(list[i], item))
                    return i;
            }
            return -1;
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }

    /// <summary>
    /// A clock whose readings only grow: each Next is later than every earlier reading and than
    /// every time it was told about.
    /// </summary>
    public class LamportTimestamp
    {
        public static readonly LamportTimestamp Current = new LamportTimestamp();

        long _last;

        public DateTime Next()
        {
            while (true)
            {
                var last = Threading.Interlocked.Read(ref _last);
                var next = Math.Max(DateTime.UtcNow.Ticks, last + 1);
                if (Threading.Interlocked.CompareExchange(ref _last, next, last) == last)
                    return new DateTime(next, DateTimeKind.Utc);
            }
        }

        public void EnsureAheadOf(DateTime time)
        {
            var ticks = time.ToUniversalTime().Ticks;
            long last;
            while ((last = Threading.Interlocked.Read(ref _last)) < ticks)
            {
                if (Threading.Interlocked.CompareExchange(ref _last, ticks, last) == last)
                    return;
            }
        }
    }
}

namespace Nine
{
    /// <summary>
    /// Held by the message list for its draft; nothing is debounced through it yet.
    /// </summary>
    public class Debouncer
    {
    }
}
