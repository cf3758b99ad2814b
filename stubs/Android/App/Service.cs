// Stand-in for Mono.Android's Android.App.Service and IntentService: background components that
// Host creates for Context.StartService; an IntentService handles each intent on a worker thread
// and then ends.
using System.Threading.Tasks;
using Android.Content;

namespace Android.App
{
    public abstract class Service : Context
    {
        public virtual void OnCreate() { }

        public virtual void OnDestroy() { }

        internal void PerformCreate() => OnCreate();

        internal void PerformDestroy() => OnDestroy();

        internal virtual void PerformStartCommand(Intent intent) { }
    }

    public abstract class IntentService : Service
    {
        protected abstract void OnHandleIntent(Intent intent);

        internal override void PerformStartCommand(Intent intent)
        {
            Task.Run(() => OnHandleIntent(intent)).ContinueWith(_ => Host.Post(PerformDestroy));
        }
    }
}
