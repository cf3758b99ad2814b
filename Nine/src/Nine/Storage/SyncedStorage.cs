using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nine.Storage.Syncing;

namespace Nine.Storage
{
	/// <summary>
	/// Syncs a local and remote store seamlessly in the background.
	/// </summary>
	public class SyncedStorage<T> : IStorage<T>, ISyncSource<T>
	    where T : class, IKeyed, new()
	{
		/// <summary>
		/// Reads are served from this store first; remote results are copied into it.
		/// </summary>
		private readonly IStorage<T> _local;
		private readonly IStorage<T> _remote;
		private readonly ISyncSource<T> _localSync;
		/// <summary>
		/// Ranges already fetched (or in flight) from remote. The same lock also guards
		/// _updatedKeys and _nextStamp.
		/// </summary>
		private readonly List<MinMax> _updatedRanges = new List<MinMax>();
		/// <summary>
		/// Per key, the stamp of the last remote fetch or local write; null means a fetch was
		/// claimed but has not finished yet.
		/// </summary>
		private readonly Dictionary<string, long?> _updatedKeys = new Dictionary<string, long?>();
		/// <summary>
		/// Monotonic stamp shared by reads and writes. A remote result is applied only if no write
		/// took a higher stamp for its key or range meanwhile.
		/// </summary>
		private long _nextStamp;
		private bool writeThrough = true, syncOnRead = true;

		public string[] UnsyncedProperties { get; set; }
		public bool SyncOnWrite { get; set; } = true;

		public bool WriteThrough => writeThrough;
		public bool SyncOnRead => syncOnRead;

		public Func<T, bool> Removing { get; set; }

		/// <summary>
		/// Notifies when a change occurs on the store (synced from remote).
		/// </summary>
		public IDisposable On(Action<Delta<T>> action)
		{
			return _localSync?.On(action);
		}

		/// <summary>
		/// Notifies when a change occurs on the given key (synced from remote).
		/// </summary>
		public IDisposable On(string key, Action<Delta<T>> action)
		{
			return _localSync?.On(key, action);
		}

		private Action<Exception> ReadFromRemoteFailed;
		private Action<string, Exception> WriteToRemoteFailed;

		public SyncedStorage(IStorage<T> local, IStorage<T> remote)
		{
			if (local == null)
			{
				throw new ArgumentNullException(nameof(local));
			}
			if (remote == null)
			{
				throw new ArgumentNullException(nameof(remote));
			}
			_local = local;
			_remote = remote;
			_localSync = local as ISyncSource<T>;
		}

		/// <summary>
		/// Gets a value from local store and syncs it in the background.
		/// </summary>
		/// <param name="key">The key.</param>
		public async Task<T> Get(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException(nameof(key));
			}
			var value = await _local.Get(key);
			if (SyncOnRead)
			{
				// Started without awaiting so a cached value returns immediately. When the key is
				// missing locally, the caller waits for the remote fetch and rereads the local
				// store.
				var done = Update(key, false);
				if (value == null)
				{
					await done;
					return await _local.Get(key);
				}
			}
			return value;
		}

		/// <summary>
		/// Selects a range of values from the store and syncs it in the background.
		/// </summary>
		/// <param name="minKey">Min key of range, inclusive.</param>
		/// <param name="maxKey">Max key of range, exclusitve.</param>
		/// <param name="count">Optional count</param>
		public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
		{
			if (SyncOnRead)
			{
				// Fire-and-forget; the result reflects the local store before this sync completes.
				Update(minKey, maxKey, count, false).Ignore();
			}
			return _local.Range(minKey, maxKey, count);
		}

		private class MinMax
		{
			public readonly string Min;
			public readonly string Max;
			public readonly int? Count;
			public HashSet<string> PendingUpdates;
			public long LastUpdatedAt;
			public bool Completed;
			public MinMax(string min, string max, int? count)
			{
				Min = min;
				Max = max;
				Count = count;
			}
			/// <summary>
			/// Max is exclusive and a null bound is open, matching the Range contract. Comparison
			/// is ordinal.
			/// </summary>
			public bool ContainsKey(string key)
			{
				if (Min != null && string.CompareOrdinal(key, Min) < 0)
				{
					return false;
				}
				if (Max != null && string.CompareOrdinal(key, Max) >= 0)
				{
					return false;
				}
				return true;
			}
			public bool ContainsRange(string minKey, string maxKey, int? count)
			{
				// A count-limited range only covers an identical request asking for no more items.
				// An unlimited range covers any nested min/max.
				if (Count != null)
				{
					return Count >= count && Min == minKey && Max == maxKey;
				}
				return string.CompareOrdinal(Min, minKey) <= 0 && (Max == null || maxKey != null && string.CompareOrdinal(Max, maxKey) >= 0);
			}
		}

		private async Task Update(string key, bool force)
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException(nameof(key));
			}
			long stamp;
			lock (_updatedRanges)
			{
				// Taken before the dedup checks so this fetch is ordered against any write that
				// follows.
				stamp = ++_nextStamp;
				if (!force)
				{
					if (_updatedKeys.ContainsKey(key))
					{
						return;
					}
					var range = _updatedRanges.FirstOrDefault(r => r.ContainsKey(key));
					if (range != null)
					{
						// A count-limited range may not reach this key. Queue it so it is fetched
						// individually once the range finishes.
						if (range.Count != null && !range.Completed)
						{
							range.PendingUpdates = range.PendingUpdates ?? new HashSet<string>();
							range.PendingUpdates.Add(key);
						}
						return;
					}
					_updatedKeys.Add(key, null);
				}
				else if (!_updatedKeys.ContainsKey(key))
				{
					_updatedKeys.Add(key, null);
				}
			}
			T value;
			try
			{
				value = await _remote.Get(key).ConfigureAwait(false);

			}
			catch (Exception ex)
			{
				ReadFromRemoteFailed?.Invoke(ex);
				if (force)
				{
					throw;
				}
				return;
			}

			// Drop the remote value when a local write with a higher stamp happened while the
			// fetch was in flight.
			if (!ExchangeStamp(key, stamp))
			{
				// Update is outdated as there has been a local write.
				return;
			}

			if (value != null)
			{
				await PutLocal(value).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// There if there is outdated data for the given key locally, the store will be updated
		/// with the remote value.
		/// </summary>
		private bool ExchangeStamp(string key, long stamp)
		{
			lock (_updatedRanges)
			{
				// Check if there has been a local write while updating.
				long? updatedAt;
				// A lifted comparison with null is false, so a key only claimed by a fetch does
				// not block it.
				if (_updatedKeys.TryGetValue(key, out updatedAt) && updatedAt > stamp)
				{
					return false;
				}
				if (_updatedRanges.Any(r => r.ContainsKey(key) && r.LastUpdatedAt > stamp))
				{
					// Local range has been written while updating.
					return false;
				}
				// Records this fetch's stamp so that older in-flight fetches for the key are
				// rejected later.
				_updatedKeys[key] = stamp;
			}
			return true;
		}

		private async Task Update(string minKey, string maxKey, int? count, bool force)
		{
			MinMax range;
			long stamp;
			lock (_updatedRanges)
			{
				if (!force && _updatedRanges.Any(r => r.ContainsRange(minKey, maxKey, count)))
				{
					return;
				}
				stamp = ++_nextStamp;
				// Registered before fetching so concurrent reads of the same range are
				// deduplicated.
				_updatedRanges.Add(range = new MinMax(minKey, maxKey, count));
			}
			Dictionary<string, T> remoteValues, localValues;
			try
			{
				remoteValues = (await _remote.Range(minKey, maxKey, count).ConfigureAwait(false)).ToDictionary(x => x.GetKey());

				if (count.HasValue && remoteValues.Any())
				{
					lock (_updatedRanges)
					{
						// Add range edge
						_updatedRanges.Add(new MinMax(minKey, remoteValues.Keys.Max(), null) { Completed = true });
					}
				}
			}
			catch (Exception ex)
			{
				ReadFromRemoteFailed?.Invoke(ex);
				if (force)
				{
					throw;
				}
				return;
			}

			// A full count-limited page covers the range only up to its last key.
			var edge = count.HasValue && remoteValues.Count >= count ? remoteValues.Keys.Max(StringComparer.Ordinal) : null;
			localValues = (await _local.Range(minKey, maxKey, null).ConfigureAwait(false)).Where(x => edge == null || string.CompareOrdinal(x.GetKey(), edge) <= 0).ToDictionary(x => x.GetKey());

			// Materialized immediately so the lock and stamp checks happen now, not when the query
			// is later enumerated.
			var remoteKeys = ExchangeStamp(remoteValues.Keys, range, stamp).ToArray();
			var localKeys = ExchangeStamp(localValues.Keys, range, stamp).ToArray();

			var updates = remoteKeys.Select(key => PutLocal(remoteValues[key]));
			// Local keys absent remotely in a range that is fresh are deleted, unless Removing
			// returns false for that value.
			var deletes = localKeys.Except(remoteKeys).Where(key => Removing?.Invoke(localValues[key]) ?? true).Select(key => _local.Delete(key));
			await Task.WhenAll(updates.Concat(deletes)).ConfigureAwait(false);

			HashSet<string> pendingUpdates = null;
			lock (_updatedRanges)
			{
				range.Completed = true;
				if (range.PendingUpdates != null)
				{
					pendingUpdates = range.PendingUpdates;
					range.PendingUpdates = null;
				}
			}
			if (pendingUpdates != null)
			{
				// Keys the page did cover were already synced. Only those beyond it need their
				// own fetch, forced because the range still claims them.
				await Task.WhenAll(pendingUpdates.Where(key => edge != null && string.CompareOrdinal(key, edge) > 0).Select(key => Update(key, true)));
			}
		}

		private IEnumerable<string> ExchangeStamp(IEnumerable<string> keys, MinMax range, long stamp)
		{
			lock (_updatedRanges)
			{
				// A newer sync of the same range already ran, so this whole batch is stale.
				if (range.LastUpdatedAt > stamp)
				{
					yield break;
				}
				range.LastUpdatedAt = stamp;
				foreach (var key in keys)
				{
					// Check if there has been a local write while updating.
					long? updatedAt;
					if (_updatedKeys.TryGetValue(key, out updatedAt) && updatedAt > stamp)
					{
						continue;
					}
					if (_updatedRanges.Any(r => r.ContainsKey(key) && r.LastUpdatedAt > stamp))
					{
						// Local range has been written while updating.
						continue;
					}
					yield return key;
				}
			}
		}

		// ADD or UPDATE

		public async Task<bool> Add(string key, T value)
		{
			StampLocalWrite(key);
			var result = await _local.Add(key, value).ConfigureAwait(false);
			if (SyncOnWrite)
			{
				await Write(key, () => _remote.Add(key, value)).ConfigureAwait(false);
			}
			return result;
		}

		public async Task Put(string key, T value)
		{
			// When some properties are local-only, a put changing only those properties is not
			// sent to the remote.
			bool checkDelta = UnsyncedProperties?.Any() == true;
			var existing = checkDelta ? await _local.Get(value.GetKey()).ConfigureAwait(false) : default(T);
			StampLocalWrite(key);
			await _local.Put(key, value).ConfigureAwait(false);
			if (SyncOnWrite)
			{
				if (checkDelta && existing != null && existing != value && existing.Delta(value).All(p => UnsyncedProperties.Contains(p)))
				{
					return; // only local changes.
				}
				await Write(key, () => _remote.Put(key, value)).ConfigureAwait(false);
			}
		}

		private async Task PutLocal(T value)
		{
			var key = value.GetKey();
			if (UnsyncedProperties?.Any() == true)
			{
				var existing = await _local.Get(key).ConfigureAwait(false) ?? new T();
				// Remote values never overwrite UnsyncedProperties; those keep their local value
				// (or default for a new record).
				value = existing.Merge(value, m => !UnsyncedProperties.Contains(m.Name)); // update everything except ignored members.
			}
			await _local.Put(value).ConfigureAwait(false);
		}

		// DELETE

		public async Task<bool> Delete(string key)
		{
			StampLocalWrite(key);
			var result = await _local.Delete(key).ConfigureAwait(false);
			if (SyncOnWrite)
			{
				await Write(key, () => _remote.Delete(key)).ConfigureAwait(false);
			}
			return result;
		}

		/// <summary>
		/// A write that goes to the remote is stamped before it reaches the local store, so a
		/// remote read in flight can no longer put back or delete what it replaces.
		/// </summary>
		private void StampLocalWrite(string key)
		{
			if (!SyncOnWrite)
			{
				return;
			}
			lock (_updatedRanges)
			{
				_updatedKeys[key] = ++_nextStamp;
			}
		}

		private async Task Write(string key, Func<Task> func)
		{
			// Captured once so the try and catch decide on the same setting.
			var writeThrough = WriteThrough;
			try
			{
				lock (_updatedRanges)
				{
					// Stamps the key before the remote call, which makes in-flight remote reads of
					// this key stale.
					_updatedKeys[key] = ++_nextStamp;
				}
				var task = func().ConfigureAwait(false);
				// Without write-through the remote task is not awaited, so its failures are not
				// observed here.
				if (writeThrough)
				{
					await task;
				}
			}
			catch (Exception ex)
			{
				WriteToRemoteFailed?.Invoke(key, ex);
				if (!writeThrough)
				{
					throw;
				}
			}
		}
	}
}
