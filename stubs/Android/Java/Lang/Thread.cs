// Stand-in for Mono.Android's Java.Lang.Thread: here only the process-wide handler for uncaught
// exceptions, which Android.App.Host calls for an exception that escapes the main thread.
namespace Java.Lang
{
    public partial class Thread : Object
    {
        internal static readonly Thread Main = new Thread("main");

        Thread(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }

        public interface IUncaughtExceptionHandler
        {
            void UncaughtException(Thread thread, Throwable ex);
        }
    }
}
