/*
 * Backs one chat message in the list with view state: attachment download progress, audio playback
 * countdown, throttled time labels, and the actions a user can run on it (send, copy, translate,
 * save, delete, tap). Send, Download and Play each drive the UI by changing fields or Data and
 * then calling UpdateView. Two static maps are shared by every instance: keys of messages with a
 * Send in progress, and blob keys that have already downloaded successfully. A static clock
 * refreshed every second lets the time labels recompute at most once a minute. ShowTime for one
 * message reads the ShowTime of lower-index messages in the host list, so labels depend on list
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Humanizer;
using Nine.Service.Translations;
using Nine.Storage;
using Nine.Storage.Blobs;
using Nine.Transport;
using TalkToSomeone;

namespace Nine.Service.Messaging
{
    public class MessageViewModel : ViewModel<Message>
    {
        /// <summary>
        /// Keys of messages whose Send has started and not yet finished or failed; only the keys
        /// matter, the value is always 0. The map is in memory only, so it starts empty in each
        /// process.
        /// </summary>
        static ConcurrentDictionary<string, int> s_sendQueue = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// Cache of finished downloads by blob key, shared by all instances; only Succeeded results
        /// are stored, so a failed key is tried again on the next Download.
        /// </summary>
        static Dictionary<string, BlobProgress> s_blobUri = new Dictionary<string, BlobProgress>();

        /// <summary>
        /// Shared clock for throttling time labels. It is set at type load and refreshed every
        /// second by UpdateNow.
        /// </summary>
        static DateTime s_now = DateTime.UtcNow;
        /// <summary>
        /// Captured when the instance is built and used by Show to post incremental loading back to
        /// that context.
        /// </summary>
        readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        /// <summary>
        /// Minimum age of the time labels before ShowTime or TimeAgo recomputes them; with s_now
        /// ticking each second, a label can lag real time by about a minute.
        /// </summary>
        static readonly TimeSpan s_timeUpdateInterval = TimeSpan.FromMinutes(1);

        readonly AppState _context;
        readonly MessageListViewModel _host;
        string _audioDuration;

        string _timeAgo = "";
        /// <summary>
        /// Makes Show act only once per instance.
        /// </summary>
        bool _viewed;
        bool _showTime;
        DateTime _timeLastUpdated;

        /// <summary>
        /// Starts the refresh of s_now, which reschedules itself every second.
        /// </summary>
        static MessageViewModel()
        {
            UpdateNow();
        }

        /// <summary>
        /// Because s_sendQueue lives only in memory, a message stored as Sending with no Send
        /// running in this process is turned into Failed, so IsSendFailed shows it and Tap can
        /// resend it.
        /// </summary>
        public MessageViewModel(Message message, MessageListViewModel host, AppState context)
            : base(message, context.Storage, context.View, false)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            _context = context;
            _host = host;

            // Every view model built for a key while its Send runs sees it as still sending.
            if (!s_sendQueue.ContainsKey(message.GetKey()) && message.Status == MessageStatus.Sending)
                message.Status = MessageStatus.Failed;
        }

        /// <summary>
        /// Each call returns to its caller at the first await and schedules the next one, so the
        /// loop runs forever on thread-pool continuations without growing the stack.
        /// </summary>
        static async void UpdateNow()
        {
            await Task.Delay(1000).ConfigureAwait(false);
            s_now = DateTime.UtcNow;
            UpdateNow();
        }

        public bool IsPlaying { get; private set; }

        public string AudioDuration 
        {
            get
            {
                // While playing, the label shows the countdown written by CountDownAudioDuration;
                // otherwise it shows the full rounded length.
                if (IsPlaying)
                    return _audioDuration;
                return GetAudioDuration((int)Math.Round(Data.AudioDuration.TotalSeconds));
            }
        }

        string GetAudioDuration(int seconds)
        {
            // Appends a double quote as the seconds mark and never shows less than 1, so a 0.3 s
            // clip rounds to 0 and shows 1".
            return string.Concat(Math.Max(1, seconds), "\"");
        }

        public bool SendFromMe
        {
            get { return Data.From == Data.UserId; }
        }

        public bool ShowTime
        {
            get
            {
                // Recomputes at most once per interval of s_now, and always on first access, when
                // _timeLastUpdated is default(DateTime).
                if (s_now - _timeLastUpdated > s_timeUpdateInterval)
                    UpdateTime();
                return _showTime;
            }
        }

        /// <summary>
        /// The last message in the host list always shows its time. Any other message looks back to
        /// the nearest lower-index message that shows its time and shows its own only if more than
        /// 5 minutes later; e.g. 10:00 then 10:06 shows, 10:03 does not. If no earlier message
        /// shows a time, it stays hidden.
        /// </summary>
        bool ShouldShowTime()
        {
            var messages = _host.Messages;
            var index = messages.IndexOf(this);
            bool show = false;
            if (index == messages.Count - 1)
            {
                show = true;
            }
            else
            {
                for (int i = index - 1; i >= 0; i--)
                {
                    // Reading ShowTime may refresh that message too, so the check can cascade down
                    // the list.
                    if (!messages[i].ShowTime)
                        continue;

                    show = Data.Time - messages[i].Data.Time > TimeSpan.FromMinutes(5);
                    break;
                }
            }
            return show;
        }

        public string TimeAgo
        {
            get
            {
                // Shares _timeLastUpdated with ShowTime, so one refresh updates both labels.
                if (s_now - _timeLastUpdated > s_timeUpdateInterval)
                    UpdateTime();
                return _timeAgo;
            }
        }

        void UpdateTime()
        {
            _timeLastUpdated = s_now;
            // The humanized text is relative to the value from LamportTimestamp.Current.Next(),
            // not to the device clock.
            _timeAgo = Data.Time.Humanize(true, LamportTimestamp.Current.Next(), StringTable.Culture);
            _showTime = ShouldShowTime();
        }

        public Task Send()
        {
            return ExceptionHandler.Try(async () =>
            {
                var message = Data;
                // Messages without a recipient or addressed to the sender are ignored.
                if (string.IsNullOrEmpty(message.To) || message.To == message.From)
                    return;

                // Only Failed or Pending messages are sent, so a second call while one is Sending
                // or already Sent does nothing.
                if (message.Status != MessageStatus.Failed && message.Status != MessageStatus.Pending)
                    return;

                await Task.Run(() => { }).ConfigureAwait(false);
                message.Status = MessageStatus.Sending;

                // Registered before the first storage write so that a view model rebuilt from
                // storage during the send keeps the Sending state.
                s_sendQueue.TryAdd(message.GetKey(), 0);
                _context.View.UpdateView();
                await _context.Storage.Put(message);
                Message sent;
                try
                {
                    // Attachments are copied from the local blob store to the remote one before
                    // the message goes out.
                    if (!string.IsNullOrEmpty(message.ImageId))
                        using (var image = await _context.LocalBlob.Get(message.ImageId))
                            await _context.Blob.Put(image);

                    if (!string.IsNullOrEmpty(message.AudioId))
                        using (var audio = await _context.LocalBlob.Get(message.AudioId))
                            await _context.Blob.Put(audio);

                    sent = await _context.Transport.Put(message);

                    // This is fragile. Ideally transport should receive request timestamp as the time of the saved
                    // object since it's responsible for establishing a reliable timestamp sync. We'll revisit this
                    // if it turns out a problem.
                    LamportTimestamp.Current.EnsureAheadOf(sent.Time);

                    // The message returned by the transport is the one marked Sent and stored; the
                    // local copy keeps its earlier state.
                    sent.Status = MessageStatus.Sent;
                }
                catch
                {
                    // On any failure the message is saved as Failed and dropped from the queue
                    // before the exception is rethrown to ExceptionHandler.Try.
                    message.Status = MessageStatus.Failed;
                    _context.View.UpdateView();
                    await _context.Storage.Put(message);
                    s_sendQueue.TryRemove(message.GetKey(), out _);
                    throw;
                }

                // The local copy is deleted before the transport's copy is stored, so the two are
                // not both kept when their keys differ.
                await _context.Storage.Delete(message);
                await _context.Storage.Put(sent);
                s_sendQueue.TryRemove(message.GetKey(), out _);

                // The patch compares MessagesSent with MessageToSendBeforeReview (50 by default)
                // and increments it.
                await _context.Storage.Patch<ProfileStatistics>(_context.UserId, p => p.MessagesSent <= _context.Config.MessageToSendBeforeReview, p => p.MessagesSent++);
            });
        }

        public void Show()
        {
            if (_viewed)
                return;

            _viewed = true;
            // Attachments start downloading when the message is first shown; the task is not
            // awaited.
            Download().Ignore();

            if (!_host.MessagesLoader.HasMoreItems || _host.Messages.Count <= 0)
                return;

            var index = _host.Messages.Count - 1;
            // When the final item in the list is shown and the loader has more, ten more items are
            // requested through the captured context rather than on the calling thread.
            if (ReferenceEquals(_host.Messages[index], this))
                _syncContext.Post(x => ((ISupportIncrementalLoading)x).LoadMoreItemsAsync(10), _host.MessagesLoader);
        }

        public BlobProgress Image
        {
            get;
            private set;
        }

        public BlobProgress Audio
        {
            get;
            private set;
        }

        public bool IsSending
        {
            get { return Data.Status == MessageStatus.Sending; }
        }

        public bool IsSendFailed
        {
            get { return Data.Status == MessageStatus.Failed; }
        }

        public bool IsDownloadFailed
        {
            get { return Audio.State == BlobProgressState.Failed || Image.State == BlobProgressState.Failed; }
        }

        public bool IsDownloading
        {
            get { return Audio.State == BlobProgressState.Running || Image.State == BlobProgressState.Running; }
        }

        public bool ShowAudioUI
        {
            get { return !string.IsNullOrEmpty(Audio.Uri); }
        }

        public bool ShowTranslatedTextUI
        {
            get { return !string.IsNullOrEmpty(Data.TranslatedText); }
        }

        public async Task Download()
        {
            if (string.IsNullOrEmpty(Data.ImageId) && string.IsNullOrEmpty(Data.AudioId))
                return;

            // A download already in progress for either attachment blocks a new one, which keeps
            // repeated taps from starting parallel fetches.
            if (IsDownloading)
                return;

            // The image is fetched before the audio, one after the other.
            if (!string.IsNullOrEmpty(Data.ImageId))
                await Download(_context.Blob, Data.ImageId, p =>
                {
                    Image = p;
                    View.UpdateView();
                });

            if (!string.IsNullOrEmpty(Data.AudioId))
                await Download(_context.Blob, Data.AudioId, p =>
                {
                    Audio = p;
                    View.UpdateView();
                });
        }

        async Task Download(IContentAddressableStorage blob, string key, Action<BlobProgress> progress, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(key))
                return;

            BlobProgress notifiedProgress;
            // A key that succeeded before replays its stored result at once with no network call.
            if (s_blobUri.TryGetValue(key, out notifiedProgress))
            {
                progress(notifiedProgress);
                return;
            }

            // Once a final state is reported, completed suppresses later progress reports, which
            // Progress<T> can deliver after the download has already ended.
            bool completed = false;
            Action<BlobProgress> update = p => { if (!completed) { progress(p); } };
            update(new BlobProgress(null, BlobProgressState.Running, new ProgressInBytes()));

            try
            {
                var sizeInBytes = 0;
                var network = new Progress<ProgressInBytes>(p => update(new BlobProgress(null, BlobProgressState.Running, p)));
                // The stream is opened only to confirm the blob exists and to read its length; it
                // is disposed before the URI is taken.
                using (var stream = await blob.Get(key, network, cancellationToken))
                {
                    if (stream == null)
                    {
                        update(new BlobProgress(null, BlobProgressState.Failed, new ProgressInBytes()));
                        completed = true;
                        return;
                    }

                    try
                    {
                        // Streams that cannot report a length leave the size at 0; a 2048-byte
                        // stream yields ProgressInBytes(2048, 2048).
                        sizeInBytes = (int)stream.Length;
                    }
                    catch (NotSupportedException)
                    {
                        // We've said Unknown length but ok.
                    }
                }

                var uri = blob.GetUri(key);
                // Only this success path writes to the shared cache.
                update(s_blobUri[key] = new BlobProgress(uri, BlobProgressState.Succeeded, new ProgressInBytes(sizeInBytes, sizeInBytes)));
                completed = true;
            }
            catch
            {
                update(new BlobProgress(null, BlobProgressState.Failed, new ProgressInBytes()));
                completed = true;
            }
        }

        public async Task Play()
        {
            // A second Play while audio runs stops the sound instead of starting it again.
            if (IsPlaying)
            {
                _context.Media.StopSound();
                return;
            }

            // The duration is rounded to whole seconds; 4.6 s becomes 5, and the label counts 5",
            // 4", 3", 2", 1".
            var duration = (int)Math.Round(Data.AudioDuration.TotalSeconds);
            var position = duration;
            try
            {
                IsPlaying = true;
                CountDownAudioDuration(position);
                View.UpdateView();

                await _context.Media.PlaySound(Audio.Uri);
            }
            finally
            {
                // However playback ends, the flag is cleared, which stops the countdown loop, and
                // the label returns to the full length.
                IsPlaying = false;
                _audioDuration = GetAudioDuration(duration);
                View.UpdateView();
            }
        }

        void CountDownAudioDuration(int position)
        {
            ExceptionHandler.Try(async () =>
                {
                    while (IsPlaying)
                    {
                        _audioDuration = GetAudioDuration(position);
                        View.UpdateView();
                        await Task.Delay(TimeSpan.FromSeconds(1));
                        // The position stops at 0; GetAudioDuration still shows it as 1".
                        position = Math.Max(0, position - 1);
                    }
                }).Ignore();
        }

        public Task Copy()
        {
            return ExceptionHandler.Try(() =>
                {
                    _context.UI.CopyToClipboard(Data.Text);
                    return Tasks.Completed;
                });
        }

        public Task Translate()
        {
            return ExceptionHandler.Try(StringTable.TranslationFailed, async () =>
                {
                    // The request carries the text and the name of the current string-table
                    // culture; the result is written into the stored message by key, not into
                    // Data.
                    var translationResult = await _context.Transport.Send<Translate, TranslationResult>(new Translate { Text = Data.Text, Locale = StringTable.Culture.Name });
                    if (translationResult != null && translationResult.Succeeded)
                        await _context.Storage.Patch<Message>(Data.GetKey(), m => m.TranslatedText = translationResult.TranslatedText);
                });
        }

        public Task Save()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                using var stream = await _context.Blob.Get(Data.ImageId);
                // The file name is the image id plus .jpg; the toast appears only when a path
                // comes back.
                var path = await _context.Media.SaveImageToLibrary(stream, Data.ImageId + ".jpg");
                if (!string.IsNullOrEmpty(path))
                    _context.UI.Toast(StringTable.ImageSaved, path);
            });
        }

        public Task Delete()
        {
            return ExceptionHandler.Try(() => _context.Storage.Delete<Message>(Data.GetKey()), false);
        }

        public IEnumerable<Command> GetCommands()
        {
            // Copy and Translate are offered only for messages with text, Save only for those with
            // an image, and Delete always comes last.
            if (!string.IsNullOrEmpty(Data.Text))
            {
                yield return new Command(Copy)
                {
                    Name = StringTable.Copy,
                };

                yield return new Command(Translate)
                {
                    Name = StringTable.Translate,
                };
            }

            if (!string.IsNullOrEmpty(Data.ImageId))
            {
                yield return new Command(Save)
                {
                    Name = StringTable.Save,
                };
            }

            yield return new Command(Delete)
            {
                Name = StringTable.Delete,
            };
        }

        public Task Tap()
        {
            return ExceptionHandler.Try(async () =>
                {
                    // Only the first matching action runs, in this order: retry a failed download,
                    // resend a failed message, open a promotion link, play audio, show a contact
                    // card, open the image.
                    if (IsDownloadFailed)
                        await Download();
                    else if (Data.Status == MessageStatus.Failed)
                        await Send();
                    else if (!string.IsNullOrEmpty(Data.PromotionUrl))
                        _context.UI.Browse(Data.PromotionUrl);
                    else if (!string.IsNullOrEmpty(Audio.Uri))
                        await Play();
                    else if (!string.IsNullOrEmpty(Data.ContactCard))
                        _context.App.ShowContactOrScroll(Data.ContactCard);
                    else if (!string.IsNullOrEmpty(Image.Uri))
                        ShowImage();
                });
        }

        void ShowImage()
        {
            // Messages with a downloaded image are collected in reverse list order, so index
            // aligns with uris.
            var images = _host.Messages.Where(x => !string.IsNullOrEmpty(x.Image.Uri)).Reverse().ToArray();
            var uris = images.Select(m => m.Image.Uri).ToArray();
            int index = images.IndexOf(this);
            // If this message is not among them, the last image is shown; with no images index
            // stays -1 and nothing opens.
            if (index < 0)
                index = uris.Length - 1;

            if (index >= 0)
                _context.App.ShowImage(uris, index);
        }
    }
}
