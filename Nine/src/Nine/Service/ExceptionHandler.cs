/*
 * Static error sink. Try and TryAction run a delegate and route any failure to Error, which asks
 * the Filter handlers whether to ignore it and otherwise stores its text as a ClientException
 * through the Storage factory. Upload later sends the stored records, one per distinct text with a
 * count, and then deletes them. Error and its storage step swallow their own failures, so they do
 * not throw to the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Nine.Service.Application;
using Nine.Storage;
using Nine.Transport;

namespace Nine.Service
{
    public static class ExceptionHandler
    {
        public static event Func<Exception, bool> Filter;        
        public static event Action<ClientException> Inspector;

        public static Func<IStorage> Storage { get; set; }

        static ExceptionHandler()
        {
            // With IsNetworkException registered as a filter, timeouts, socket and HTTP failures
            // passed to Error are ignored rather than stored.
            ExceptionHandler.Filter += IsNetworkException;
            TaskScheduler.UnobservedTaskException += (sender, e) => ExceptionHandler.Error(e.Exception);
        }

        public static void TryAction(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        /// <summary>
        /// Shows a message to the user; Try with a message passes it here when the action fails.
        /// </summary>
        public static Action<string> OnError { get; set; }

        public async static Task Try(Func<Task> action)
        {
            try
            {
                await action.Invoke();
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        public async static Task Try(string errorMessage, Func<Task> action)
        {
            try
            {
                await action.Invoke();
            }
            catch (Exception e)
            {
                Error(e);
                // The message goes out only when the action threw, and only after the exception
                // has been handed to Error.
                OnError?.Invoke(errorMessage);
            }
        }

        public async static Task<T> Try<T>(Func<Task<T>> action, T defaultValue)
        {
            try
            {
                return await action.Invoke();
            }
            catch (Exception e)
            {
                Error(e);
                // Callers cannot tell a failure from a real result that equals defaultValue.
                return defaultValue;
            }
        }

        public static bool IsNetworkException(Exception ex)
        {
            if (ex is TimeoutException)
            {
                return true;
            }

            var webEx = ex as WebException;
            // A WebException whose status is Success is not counted as a network failure.
            if (webEx != null && webEx.Status != WebExceptionStatus.Success)
            {
                return true;
            }

            if (ex is HttpRequestException)
            {
                return true;
            }

            var stsEx = ex as PackageException;
            if (stsEx != null && stsEx.Status == PackageStatus.Unavailable)
            {
                return true;
            }

            // Matched by exact full type name, so subclasses of SocketException are not recognised
            // by this check.
            if (ex.GetType().FullName == "System.Net.Sockets.SocketException")
            {
                return true;
            }

            return false;
        }

        public static void Error(Exception e)
        {
            try
            {
                if (e == null)
                    return;

                var filter = Filter;
                if (filter != null)
                {
                    // Any stops at the first handler that returns true, so later filters are not
                    // called; a filter that throws lands in the outer catch and the exception is
                    // not saved.
                    var canceled = filter.GetInvocationList().Any(f => (bool)f.DynamicInvoke(e));
                    if (canceled)
                        return;
                }

                var text = SafeGetExceptionText(e);
                if (string.IsNullOrEmpty(text))
                    return;

                SaveException(text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Being async void, it returns to Error before the record is written, and a storage
        /// failure is swallowed here.
        /// </summary>
        private async static void SaveException(string exceptionText)
        {
            try
            {
                var storage = GetStorage();
                if (storage == null)
                    return;

                var e = new ClientException
                {
                    Exception = exceptionText,
                };

                // Inspector receives the record before it is stored, so it can change it first.
                var action = Inspector;
                if (action != null)
                    action(e);

                await storage.Put(e);
            }
            catch (Exception)
            {
            }
        }

        public async static void Upload(ITransport http)
        {
            if (http == null)
                throw new ArgumentNullException("http");

            var exceptionStore = GetStorage();
            if (exceptionStore == null)
                return;

            try
            {
                var exceptions = await exceptionStore.Range<ClientException>(null, null);
                // Groups records by text and keeps the first record of each group as its
                // representative; e.g. texts A, A, B give two keys, A with count 2 and B with
                // count 1.
                var counts = exceptions.GroupBy(x => x.Exception).ToDictionary(x => x.First(), x => x.Count());
                var values = counts.Keys.ToArray();
                if (!values.Any())
                    return;

                foreach (var value in values)
                    value.Count = counts[value];

                // All representatives are posted before anything is deleted; if a post fails,
                // WhenAll throws, the delete step is skipped and every record stays stored for the
                // next upload.
                await Task.WhenAll(values.Select(x => http.Post(x)));
                // Deletes every record that was read, including the duplicates folded into a
                // representative.
                await Task.WhenAll(exceptions.Select(x => exceptionStore.Delete<ClientException>(x.GetKey())));
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        private static IStorage GetStorage()
        {
            try
            {
                // Returns null when no factory is set or the factory throws, which turns saving
                // and uploading into no-ops.
                return Storage != null ? Storage() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string SafeGetExceptionText(Exception e)
        {
            try
            {
                // ToString can itself throw; the placeholder text still produces a record.
                return e.ToString();
            }
            catch
            {
                return "<Error>";
            }
        }
    }
}
