/*
 * Tests a static exception handler by hooking it: each test instance adds a filter to
 * ExceptionHandler.Filter that records every error it sees, then asserts by searching the recorded
 * errors for a marker text. The Try forms must swallow errors and give back a fallback value. Try
 * with a message must also toast it through the running host. Unobserved task faults must reach
 * the filter once finalized, and Upload must send stored reports with their count before deleting
 * them. The filter is static, so Dispose takes it off again.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Application;
using Nine.Storage;
using Xunit;
using static TalkToSomeone.Tests.Wait;

namespace TalkToSomeone.Tests
{
    [Collection(AccountsStatics.Name)]
    public class ExceptionHandlerTests : IClassFixture<ServerFixture>, IDisposable
    {
        readonly ServerFixture _server;
        /// <summary>
        /// A concurrent queue because errors can be recorded from other threads, such as the
        /// finalizer thread in the unobserved-task test.
        /// </summary>
        readonly ConcurrentQueue<Exception> _errors = new ConcurrentQueue<Exception>();
        readonly Func<Exception, bool> _record;

        public ExceptionHandlerTests(ServerFixture server)
        {
            _server = server;
            // Sees every error that reaches ExceptionHandler.Error and lets it through.
            _record = e => { _errors.Enqueue(e); return false; };
            ExceptionHandler.Filter += _record;
        }

        /// <summary>
        /// Only removing this same delegate instance unsubscribes; a filter left behind would keep
        /// recording errors after the test ends.
        /// </summary>
        public void Dispose() => ExceptionHandler.Filter -= _record;

        /// <summary>
        /// Searches each error's ToString, so the marker is found in the message or anywhere else
        /// in the exception's text.
        /// </summary>
        bool Reported(string text) => _errors.Any(e => e.ToString().Contains(text));

        [Fact]
        public async Task TryFormsSwallowAndReportErrors()
        {
            await ExceptionHandler.Try(async () => { await Task.Yield(); throw new InvalidOperationException("first"); });
            // The thrower gives no result, so Try<int> returns the fallback 5; on the next line
            // the call succeeds and its own 7 wins over the fallback.
            Assert.Equal(5, await ExceptionHandler.Try<int>(() => throw new InvalidOperationException("second"), 5));
            Assert.Equal(7, await ExceptionHandler.Try(() => Task.FromResult(7), 5));
            ExceptionHandler.TryAction(() => throw new InvalidOperationException("third"));

            Assert.True(Reported("first") && Reported("second") && Reported("third"));
        }

        [Fact]
        public async Task TryWithAMessageToastsItThroughTheAppViewModel()
        {
            using var ui = new UiThread();
            var host = new FakeHost();
            using var state = await host.Start(ui, await Account.Guest(_server.Url), new ClientOptions(_server.Url));
            // A message on a call that succeeds shows nothing: Toasts must hold only the failure
            // message.
            await ExceptionHandler.Try("fine", () => Task.CompletedTask);
            await ExceptionHandler.Try(StringTable.OperationFailed, () => throw new InvalidOperationException("fourth"));

            Assert.Equal(new[] { StringTable.OperationFailed }, host.Toasts);
            Assert.True(Reported("fourth"));
        }

        [Fact]
        public async Task UnobservedTaskErrorsAreReported()
        {
            var marker = Guid.NewGuid().ToString("N");
            // The fault is made in a method that is never inlined, so no reference to the task
            // stays in this frame; once the task is collected its error becomes unobserved.
            FaultUnobserved(marker);

            await Until(() =>
            {
                // Collects and waits for finalizers on every poll, since a single collection may
                // not yet finalize the faulted task.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                return Reported(marker);
            });
        }

        [Fact]
        public async Task UploadSendsStoredReportsWithTheirCountBeforeDeletingThem()
        {
            var storage = new StorageContainer(new MemoryProvider());
            await storage.Put(new ClientException { Exception = "fifth" });
            await storage.Put(new ClientException { Exception = "fifth" });
            var transport = new RecordingTransport();
            // Points the handler at this memory storage holding two equal reports; the finally
            // resets it so other tests don't read it.
            ExceptionHandler.Storage = () => storage;
            try
            {
                ExceptionHandler.Upload(transport);
                // Upload is not awaited, so the test polls until the stored reports are gone.
                await Until(async () => !(await storage.Range<ClientException>(null, null)).Any(x => x.Exception == "fifth"), "the reports are deleted");
            }
            finally
            {
                ExceptionHandler.Storage = null;
            }

            var sent = Assert.Single(transport.Requests, r => (r.Data as ClientException)?.Exception == "fifth");
            // The two equal stored reports go out as one request carrying Count 2.
            Assert.Equal(2, ((ClientException)sent.Data).Count);
        }

        class MemoryProvider : StorageProvider
        {
            protected override Task<IStorage<T>> CreateAsync<T>() => Task.FromResult<IStorage<T>>(new MemoryStorage<T>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void FaultUnobserved(string marker) =>
            ((IAsyncResult)Task.Run(() => throw new InvalidOperationException(marker))).AsyncWaitHandle.WaitOne();
    }
}
