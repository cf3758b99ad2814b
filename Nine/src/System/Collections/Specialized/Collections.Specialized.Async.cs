/*
 * Incremental loading contract: a HasMoreItems flag and an async load that takes a requested
 * count.
 */
using System.Threading.Tasks;

namespace System.Collections.Specialized
{
    public interface ISupportIncrementalLoading
    {
        bool HasMoreItems { get; }
        Task<int> LoadMoreItemsAsync(int count);
    }
}
