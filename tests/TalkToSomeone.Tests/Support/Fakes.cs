/*
 * Supplies the host-side fakes the tests plug into the app. FakeHost implements every host
 * interface AppState takes. It records what the app shows in concurrent queues and answers prompts
 * from public fields a test sets beforehand. RecordingTransport captures outgoing requests without
 * sending them. The queues are concurrent because the app may call the host from its UI thread
 * while the test thread reads them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Transport;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// The host's part for view models under test: records what the app showed and answers its
    /// questions as told.
    /// </summary>
    public class FakeHost : IView, IChatApp, IAppUI, IMediaLibrary, IClientInfoProvider
    {
        /// <summary>
        /// Toasts keep only the message, Notices keep "title: message", and Shown keeps one entry
        /// per action, prefixed with a word naming it.
        /// </summary>
        public readonly ConcurrentQueue<string> Toasts = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Notices = new ConcurrentQueue<string>();
        public readonly ConcurrentQueue<string> Shown = new ConcurrentQueue<string>();
        /// <summary>
        /// Defaults to yes, so confirmations go ahead unless a test sets it to false.
        /// </summary>
        public bool ConfirmAnswer = true;
        public string InputAnswer;
        public bool NotifyAnswer;
        /// <summary>
        /// Null means no conversation is open; a contact id makes the app believe that chat is on
        /// screen.
        /// </summary>
        public string OpenConversation;
        public Stream PickedImage;
        public Stream RecordedAudio;
        public string PushChannel;
        /// <summary>
        /// Counted with Interlocked because the view may be updated from other threads.
        /// </summary>
        public int Updates;

        /// <summary>An AppState made on the UI thread, as the launcher makes it, with this host in every part.</summary>
        public Task<AppState> Start(UiThread ui, Account account, ClientOptions options, MessagingConfig config = null) =>
            ui.Run(() => new AppState(account, this, this, this, this, this, options, config));

        public void UpdateView(ViewChange change) => Interlocked.Increment(ref Updates);

        public bool InAnyConversation() => OpenConversation != null;
        public bool InConversation(string contactId) => OpenConversation == contactId;
        /// <summary>
        /// Always reports near bottom, so the app's scroll-to-bottom path is the one taken.
        /// </summary>
        public bool IsMessageListNearBottom(string contactId) => true;
        public void ScrollMessageListToBottom(string contactId) => Shown.Enqueue("scroll " + contactId);
        public void ShowContact(string contactId) => Shown.Enqueue("contact " + contactId);
        /// <summary>
        /// Only the selected image is recorded.
        /// </summary>
        public void ShowImage(string[] images, int selected) => Shown.Enqueue("image " + images[selected]);

        public void Toast(string title, string message) => Toasts.Enqueue(message);
        public Task<bool> Confirm(string title, string message, string yes, string no = null) => Task.FromResult(ConfirmAnswer);
        public Task<string> Input(string title, string defaultText, string yes) => Task.FromResult(InputAnswer);
        public Task<bool> Notify(string title, string message, CancellationToken cancellationToken = default(CancellationToken))
        {
            Notices.Enqueue(title + ": " + message);
            return Task.FromResult(NotifyAnswer);
        }
        /// <summary>
        /// A fixed window size of 800 by 1280.
        /// </summary>
        public Size GetWindowSize() => new Size(800, 1280);
        public void CopyToClipboard(string text) => Shown.Enqueue("clipboard " + text);
        public void Browse(string url) => Shown.Enqueue("browse " + url);
        public void RateMe() => Shown.Enqueue("rate");

        public Task<Stream> PickImage(ImageLocation location, int maxSize = 1024) => Task.FromResult(PickedImage);
        public void BeginCaptureAudio() { }
        public Stream EndCaptureAudio() => RecordedAudio;
        public Task PlaySound(string uri) => Task.CompletedTask;
        public void StopSound() { }
        /// <summary>
        /// Returns a made-up path built from the name and ignores the stream.
        /// </summary>
        public Task<string> SaveImageToLibrary(Stream stream, string name) => Task.FromResult("saved/" + name);

        public PlatformName Platform => PlatformName.Android;
        public Task<ClientInfo> GetAsync() => Task.FromResult(new ClientInfo { DeviceName = "Test", OperatingSystem = PlatformName.Android, OperatingSystemVersion = "1" });
        /// <summary>
        /// Null unless a test sets a channel.
        /// </summary>
        public Task<string> GetPushNotificationChannelAsync() => Task.FromResult(PushChannel);
    }

    /// <summary>A transport that keeps each request it is sent and answers null.</summary>
    public class RecordingTransport : ITransport
    {
        public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();
        /// <summary>
        /// The accessors ignore handlers, so Unauthorized never fires.
        /// </summary>
        public event Action Unauthorized { add { } remove { } }

        public Task<Response> Send(Request request, CancellationToken cancellationToken = default(CancellationToken))
        {
            Requests.Enqueue(request);
            // Every request is answered with a null Response.
            return Task.FromResult<Response>(null);
        }

        /// <summary>
        /// Receive throws, so this transport cannot feed a listener.
        /// </summary>
        public Task<Response<IReadOnlyList<Response>>> Receive(CancellationToken cancellationToken = default(CancellationToken)) =>
            throw new NotSupportedException();
    }
}
