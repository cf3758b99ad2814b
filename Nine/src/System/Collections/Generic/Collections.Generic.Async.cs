/*
 * Async contracts for enumerating in batches: a struct pairing items with a HasMore flag, and an
 * enumerator that loads the next batch.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace System.Collections.Generic
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct AsyncEnumerationResult<T>
    {
        public bool HasMore;
        public IEnumerable<T> Items;
    }

    public interface IAsyncEnumerator<T>
    {
        bool HasMore { get; }
        Task<IEnumerable<T>> LoadMoreAsync();
    }
}
