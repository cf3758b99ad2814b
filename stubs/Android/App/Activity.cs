// Stand-in for Mono.Android's Android.App.Activity: a screen of the app. The host's activity
// manager (Host) creates it from an intent and drives its lifecycle on the main thread; its
// content is inflated from the app's layout files.
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : Context
    {
        enum State { None, Created, Started, Resumed, Paused, Stopped, Destroyed }

        State _state;
        Window _window;
        ActionBar _actionBar;

        public Activity()
        {
            var label = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
            Title = label == null ? null : Resources.ResolveText(label);
        }

        public Intent Intent { get; set; }

        public Window Window => _window ?? (_window = new Window(this));

        public ActionBar ActionBar => _actionBar ?? (_actionBar = new ActionBar(this));

        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public string Title { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => _state == State.Destroyed;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }

        public void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Host.FinishActivity(this);
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, this, requestCode);

        public void RunOnUiThread(Action action)
        {
            if (Host.IsUIThread)
                action();
            else
                Host.Post(action);
        }

        public void RegisterForContextMenu(View view) => view.ContextMenuActivity = this;

        /// <summary>
        /// Opens the context menu of the nearest registered view at or above <paramref name="view"/>;
        /// passing through a list gives the menu the row the view is in.
        /// </summary>
        public void OpenContextMenu(View view)
        {
            IContextMenuContextMenuInfo info = null;
            View child = null;
            for (View v = view; v != null; child = v, v = v.Parent)
            {
                if (info == null && child != null && v is AdapterView list)
                    info = list.CreateContextMenuInfo(child);
                if (v.ContextMenuActivity == this)
                {
                    var menu = new ContextMenuBuilder(this);
                    OnCreateContextMenu(menu, v, info);
                    if (menu.Size() > 0)
                        Host.Show(menu);
                    return;
                }
            }
        }

        public void OpenOptionsMenu()
        {
            // This stub builds a new menu and calls OnCreateOptionsMenu each time the menu opens.
            // Android calls OnCreateOptionsMenu once and then only OnPrepareOptionsMenu on later
            // openings.
            var menu = new MenuBuilder(this);
            if (OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu) && menu.Size() > 0)
                Host.Show(menu);
        }

        // ---- lifecycle, driven by Host on the main thread ------------------------------------------

        internal void PerformCreate()
        {
            // savedInstanceState is always null here, because this stub never saves state or
            // recreates an activity. Android passes the saved Bundle when it recreates one.
            OnCreate(null);
            _state = State.Created;
        }

        internal void PerformStart()
        {
            if (_state != State.Created && _state != State.Stopped)
                return;
            OnStart();
            _state = State.Started;
        }

        internal void PerformResume()
        {
            if (_state != State.Started && _state != State.Paused)
                return;
            OnResume();
            _state = State.Resumed;
        }

        internal void PerformPause()
        {
            if (_state != State.Resumed)
                return;
            OnPause();
            _state = State.Paused;
        }

        internal void PerformStop()
        {
            PerformPause();
            if (_state != State.Started && _state != State.Paused)
                return;
            OnStop();
            _state = State.Stopped;
        }

        internal void PerformDestroy()
        {
            PerformStop();
            if (_state == State.Destroyed)
                return;
            OnDestroy();
            _state = State.Destroyed;
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }
}
