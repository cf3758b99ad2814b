/*
 * Subscription contracts that pass Delta values to a callback and return an IDisposable; T is
 * fixed per source or chosen per call.
 */
using System;

namespace Nine.Storage.Syncing
{ 
    public interface ISyncSource<T>
    {
        IDisposable On(Action<Delta<T>> action);
        IDisposable On(string key, Action<Delta<T>> action);
    }

    public interface ISyncSource
    {
        IDisposable On<T>(Action<Delta<T>> action);
        IDisposable On<T>(string key, Action<Delta<T>> action);
    }
}
