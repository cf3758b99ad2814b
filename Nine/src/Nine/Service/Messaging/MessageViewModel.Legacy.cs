/*
 * View model for one chat message inside a host sequence of sibling view models. It tracks image
 * and audio downloads as BlobProgress values whose setters raise change events for every dependent
 * property, and it derives the sending and download states from those values and from Data. The
 * relative time label is recomputed at most once every 10 seconds. Send uploads attached blobs,
 * puts the message through the client, and replaces the local record with the returned one. Tap
 * chooses a single action by a fixed priority.
 */
using Humanizer;
using Nine.Application;
using Nine.Imaging;
using Nine.Service;
using Nine.Service.Users;
using Nine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TalkToSomeone.Resources;

namespace Nine.Service.Messaging
{
    public class MessageViewModel : ViewModel<Message>
    {
        private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
        private readonly MessagingContext _context;
        /// <summary>
        /// Used to decide time visibility and to order the image viewer. A null host becomes an
        /// empty array.
        /// </summary>
        private readonly IEnumerable<MessageViewModel> _host;
        private string _timeAgo = "";
        private string _audioDuration;
        private bool _viewed;
        private bool _showTime;
        /// <summary>
        /// Starts at default(DateTime), so the first UpdateTime call always recomputes.
        /// </summary>
        private DateTime _timeLastUpdated;
        private bool _isPlaying;
        private BlobProgress _image;
        private BlobProgress _audio;

        public bool IsPlaying
        {
            get { return _isPlaying; }
            private set
            {
                if (_isPlaying == value) return;
                _isPlaying = value;
                // AudioDuration depends on IsPlaying, so both change events are raised.
                OnPropertyChanged(nameof(AudioDuration));
                OnPropertyChanged(nameof(IsPlaying));
            }
        }

        /// <summary>
        /// While playing, shows the countdown text. Otherwise shows the rounded stored length: 2.5
        /// s rounds to 2 under Math.Round's default banker's rounding, giving 2", and 0.4 s rounds
        /// to 0, which becomes 1".
        /// </summary>
        public string AudioDuration => IsPlaying ?
            _audioDuration :
            GetAudioDuration((int)Math.Round(Data.AudioDuration.TotalSeconds));

        public BlobProgress Image
        {
            get { return _image; }
            private set
            {
                // There is no equality check, so every assignment raises all five change events.
                _image = value;
                OnPropertyChanged(nameof(DownloadProgress));
                OnPropertyChanged(nameof(IsDownloadFailed));
                OnPropertyChanged(nameof(IsDownloading));
                OnPropertyChanged(nameof(ShowImageUI));
                OnPropertyChanged(nameof(Image));
            }
        }

        public BlobProgress Audio
        {
            get { return _audio; }
            private set
            {
                _audio = value;
                OnPropertyChanged(nameof(DownloadProgress));
                OnPropertyChanged(nameof(IsDownloadFailed));
                OnPropertyChanged(nameof(IsDownloading));
                OnPropertyChanged(nameof(ShowAudioUI));
                OnPropertyChanged(nameof(Audio));
            }
        }

        public ProgressInBytes DownloadProgress
        {
            get
            {
                // When both downloads are running, the image's progress takes precedence. When
                // neither is running, the default value is returned.
                if (Image.State == BlobProgressState.Start) return Image.Progress;
                if (Audio.State == BlobProgressState.Start) return Audio.Progress;
                return default(ProgressInBytes);
            }
        }

        public bool IsSending => Data.Status == MessageStatus.Sending;
        public bool IsSendFailed => Data.Status == MessageStatus.Failed;
        public bool IsDownloadFailed => Audio.State == BlobProgressState.Failed || Image.State == BlobProgressState.Failed;

        public bool IsDownloading => Audio.State == BlobProgressState.Start || Image.State == BlobProgressState.Start;

        public string SpeechBubble
        {
            get
            {
                return null;
            }
        }

        private string GetAudioDuration(int seconds)
        {
            // Never below one second, and the number is followed by a double-quote sign.
            return Math.Max(1, seconds) + "\"";
        }

        public bool SendFromMe { get { return Data.From == Data.UserId; } }

        public bool ShowTime
        {
            get
            {
                UpdateTime();
                return _showTime;
            }
        }

        public string TimeAgo
        {
            get
            {
                UpdateTime();
                return _timeAgo;
            }
        }

        public bool ShowAudioUI => !string.IsNullOrEmpty(Audio.Uri);
        public bool ShowImageUI => !string.IsNullOrEmpty(Image.Uri);
        public bool ShowTranslatedTextUI => !string.IsNullOrEmpty(Data.TranslatedText);

        public MessageViewModel(Message message, IEnumerable<MessageViewModel> host, MessagingContext context) : base(message, context.Storage)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            _context = context;
            _host = host ?? new MessageViewModel[0];
        }

        private void UpdateTime()
        {
            var now = DateTime.UtcNow;
            // Both ShowTime and TimeAgo go through this 10-second throttle on the wall clock.
            if (now - _timeLastUpdated > TimeSpan.FromSeconds(10))
            {
                _timeLastUpdated = now;
                _timeAgo = Data.Time.Humanize(true, null, StringTable.Culture);
                _showTime = ShouldShowTime();
            }
        }

        private bool ShouldShowTime()
        {
            // An index of 0 (the first message) or -1 (not in the host) always shows the time.
            var index = _host.IndexOf(this);
            if (index <= 0) return true;
            // Walks back to the nearest earlier message that shows its time. Reading item.ShowTime
            // can recompute that item in turn. For example, if that message showed 10:00, a
            // message at 10:04 hides its time and one at 10:06 shows it.
            foreach (var item in _host.Take(index).Reverse())
            {
                if (item.ShowTime)
                {
                    return Data.Time - item.Data.Time > TimeSpan.FromMinutes(5);
                }
            }
            // If no earlier message shows its time, this one stays hidden.
            return false;
        }

        public async Task Send()
        {
            var message = Data;
            if (string.IsNullOrEmpty(message.To) || message.To == message.From) return;
            // Only messages in the Failed or Unknow status are sent. Anything else returns without
            // error.
            if (message.Status != MessageStatus.Failed && message.Status != MessageStatus.Unknow) return;
            message.Status = MessageStatus.Sending;
            // Sending is stored before any network work, so storage reflects the attempt while it
            // runs.
            await _context.Storage.Put(message);

            // Publish message.
            Message sent;
            try
            {
                // Both blobs are uploaded first, so the message itself is put only after both
                // uploads succeed.
                await PushBlob(message.ImageId);
                await PushBlob(message.AudioId);
                sent = await _context.Client.Put(message);
            }
            catch
            {
                // On any failure the stored copy becomes Failed, which lets Tap retry it, and the
                // exception is rethrown.
                message.Status = MessageStatus.Failed;
                await _context.Storage.Put(message);
                throw;
            }

            // Persist sent message.
            await _context.Storage.Delete(message);
            // The client's returned message replaces the local copy, which was deleted just above.
            await _context.Storage.Put(sent);
            // Increments only while MessagesSent is at or below the threshold. With a threshold of
            // 10, the counter stops at 11.
            await _context.Storage.Patch<ProfileStatistics>(
                _context.UserId,
                p => p.MessagesSent <= _context.Config.MessageToSendBeforeReview,
                p => { p.MessagesSent++; });
        }

        private async Task PushBlob(string hash)
        {
            // An empty hash is skipped. The local stream is disposed once the upload finishes.
            if (!string.IsNullOrEmpty(hash))
            {
                using (var stream = await _context.LocalBlob.Get(hash))
                {
                    await _context.Blob.Put(stream);
                }
            }
        }

        public void Show()
        {
            if (!_viewed)
            {
                // Only the first Show starts downloads. Download is not awaited, so Show returns
                // right away.
                _viewed = true;
                Download();
            }
        }

        public async Task Download()
        {
            if (string.IsNullOrEmpty(Data.ImageId) && string.IsNullOrEmpty(Data.AudioId)) return;
            // Guards against overlap with a download that is still running. The image and the
            // audio are then fetched one after the other.
            if (IsDownloading) return;
            if (!string.IsNullOrEmpty(Data.ImageId))
            {
                await Download(_context.Blob, Data.ImageId, p => Image = p);
            }
            if (!string.IsNullOrEmpty(Data.AudioId))
            {
                await Download(_context.Blob, Data.AudioId, p => Audio = p);
            }
        }

        private async Task Download(IContentAddressableStorage blob, string key, Action<BlobProgress> progress, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (string.IsNullOrEmpty(key)) return;
            progress(new BlobProgress(state: BlobProgressState.Start));
            var completed = false;
            try
            {
                var sizeInBytes = 0;
                // Progress callbacks are posted to the context captured here. The completed flag
                // drops any that arrive after the final state has been reported.
                var syncContext = SynchronizationContext.Current;
                var throttledProgress = new Progress<ProgressInBytes>(p =>
                {
                    syncContext.Post(_ =>
                    {
                        if (completed) return;
                        progress(new BlobProgress(state: BlobProgressState.Start, progress: p));
                    }, null);
                });
                using (var stream = await blob.Get(key, throttledProgress, cancellationToken))
                {
                    // Streams that cannot report a length leave the size at 0.
                    try { sizeInBytes = (int)stream.Length; }
                    catch (NotSupportedException) { }
                }
                // The blob is fetched only to measure it. The URI is what gets reported with
                // Complete.
                var uri = await blob.GetUri(key);
                progress(new BlobProgress(uri, state: BlobProgressState.Complete, progress: new ProgressInBytes(sizeInBytes, sizeInBytes)));
                completed = true;
            }
            catch
            {
                // Any exception is turned into the Failed state and is not rethrown.
                progress(new BlobProgress(state: BlobProgressState.Failed));
                completed = true;
            }
        }

        public async Task Play()
        {
            // A second call while playing only stops the sound. The first call's finally block
            // then resets the state.
            if (IsPlaying)
            {
                _context.Media.StopSound();
                return;
            }

            var duration = (int)Math.Round(Data.AudioDuration.TotalSeconds);
            var position = duration;
            try
            {
                IsPlaying = true;
                // The countdown loop is started without being awaited and runs alongside
                // PlaySound.
                CountDownAudioDuration(position);
                await _context.Media.PlaySound(Audio.Uri);
            }
            finally
            {
                IsPlaying = false;
                _audioDuration = GetAudioDuration(duration);
                OnPropertyChanged(nameof(AudioDuration));
            }
        }

        private void CountDownAudioDuration(int position)
        {
            ExceptionHandler.Try(async () =>
            {
                // The loop ends within one second after IsPlaying goes false, and the position
                // never drops below 0.
                while (IsPlaying)
                {
                    _audioDuration = GetAudioDuration(position);
                    OnPropertyChanged(nameof(AudioDuration));
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    position = Math.Max(0, position - 1);
                }
            });
        }

        public Task Copy()
        {
            _context.UI.CopyToClipboard(Data.Text);
            return Task.FromResult(0);
        }

        public async Task Translate()
        {
            try
            {
                var translationResult = await _context.Client.Send(new Nine.Service.Translations.Translate()
                {
                    Text = Data.Text,
                    Locale = StringTable.Culture.Name,
                });

                // Update model.
                if (translationResult?.Succeeded == true)
                {
                    // Only a successful result patches the stored message. Any other result or
                    // exception falls through to the toast.
                    await _context.Storage.Patch<Message>(Data.GetKey(), m => m.TranslatedText = translationResult.TranslatedText);
                    return;
                }
            }
            catch { }
            _context.UI.Toast(null, StringTable.TranslationFailed);
        }

        public async Task Save()
        {
            try
            {
                // Save to local disk.
                using (var image = await _context.Blob.Get(Data.ImageId))
                {
                    // The image is saved under ImageId plus ".jpg". A toast appears only when a
                    // path comes back.
                    var savedPath = await _context.Media.SaveImageToLibrary(image, Data.ImageId + ".jpg");
                    if (!string.IsNullOrEmpty(savedPath))
                    {
                        _context.UI.Toast(StringTable.ImageSaved, savedPath);
                    }
                }
            }
            catch
            {
                _context.UI.Toast(null, StringTable.OperationFailed);
            }
        }
        
        public async Task Delete()
        {
            // The local delete starts first and is awaited last, so it runs during the server
            // call. Only sent messages are also deleted on the server, keyed by recipient, the
            // span from Time to DateTime.MaxValue, and IsSent.
            var result = _context.Storage.Delete<Message>(Data.GetKey());
            if (Data.IsSent)
            {
                await _context.Client.Delete<Message>(StorageKey.Get(Data.To, DateTime.MaxValue - Data.Time, Data.IsSent));
            }
            await result;
        }

        public IEnumerable<Command> GetCommands()
        {
            // Text adds Copy and Translate, an image adds Save, and Delete is always offered.
            if (!string.IsNullOrEmpty(Data.Text))
            {
                yield return new Command(Copy) { Name = StringTable.Copy };
                yield return new Command(Translate) { Name = StringTable.Translate };
            }
            if (!string.IsNullOrEmpty(Data.ImageId))
            {
                yield return new Command(Save) { Name = StringTable.Save };
            }
            yield return new Command(Delete) { Name = StringTable.Delete };
        }

        public async Task Tap()
        {
            // Priority order: retry a failed download, resend a failed message, open the promotion
            // URL, play the audio, open the contact card, and finally show the image.
            if (IsDownloadFailed) await Download();
            else if (Data.Status == MessageStatus.Failed) await Send();
            else if (!string.IsNullOrEmpty(Data.PromotionUrl)) _context.UI.Browse(Data.PromotionUrl);
            else if (!string.IsNullOrEmpty(Audio.Uri)) await Play();
            else if (!string.IsNullOrEmpty(Data.ContactCard)) _context.App.ShowContact(Data.ContactCard);
            else if (!string.IsNullOrEmpty(Image.Uri)) ShowImage();
        }

        private void ShowImage()
        {
            // Images keep host order. If this message has no image, the viewer opens on the last
            // one. With no images at all, nothing is shown.
            var images = _host.Where(x => !string.IsNullOrEmpty(x.Image.Uri)).ToArray();
            var uris = images.Select(m => m.Image.Uri).ToArray();
            var index = images.IndexOf(this);
            if (index < 0) index = uris.Length - 1;
            if (index >= 0) _context.App.ShowImage(uris, index);
        }
    }
}
