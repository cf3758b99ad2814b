/*
 * Runs one conversation screen. It lazily builds a time-sorted message list that an incremental
 * storage loader fills, and it creates outgoing text, image, audio and contact-card messages. It
 * also tracks the partner's typing and speaking signals. Construction copies the list direction
 * from config and subscribes to Message, Typing and Speaking pushes from the HTTP source. Every
 * outgoing message passes through the private Send, which stamps the sender, recipient and a
 * Lamport time, then hands it to the injected message factory.
 */
using Nine;
using Nine.Application;
using Nine.Audio;
using Nine.Service;
using Nine.Transport;
using Nine.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalkToSomeone.Resources;
using AppState = TalkToSomeone.AppState;
using Command = TalkToSomeone.Command;
using ContactViewModel = TalkToSomeone.ContactViewModel;

namespace Nine.Service.Messaging
{
    public class MessageListViewModel : INotifyPropertyChanged
    {
        private readonly AppState _context;
        private readonly Func<Message, IEnumerable<MessageViewModel>, MessageViewModel> _messageFactory;
        /// <summary>
        /// Created on first read of Messages or MessagesLoader; its factory also assigns
        /// _messagesLoader, so that field stays null until this value is forced.
        /// </summary>
        private readonly Lazy<IReadOnlyList<MessageViewModel>> _messages;
        private readonly Debouncer _draftDebouncer = new Debouncer();
        /// <summary>
        /// Copied from config once in the constructor; it sets both the sort direction and whether
        /// the factory is given the list reversed back into oldest-first order.
        /// </summary>
        private readonly bool _isReversed;
        private readonly string _to;
        private readonly ContactViewModel _contact;
        private bool _isTyping;
        private bool _isSpeaking;
        private bool _isRecording;
        private bool _isInAudioMode;
        private MessageInputMethod _inputMethod;
        private ISupportIncrementalLoading _messagesLoader;

        public ContactViewModel Contact => _contact;

        public string Name => _contact.Data.Name;

        public bool IsDeleted => _contact.Data.DeletedMe;

        public bool IsTyping
        {
            get
            {
                return _isTyping;
            }
            set
            {
                if (_isTyping == value)
                {
                    return;
                }

                _isTyping = value;
                // ActionStatus is derived from this flag, so its change is raised as well.
                OnPropertyChanged("ActionStatus");
                OnPropertyChanged("IsTyping");
            }
        }

        public bool IsSpeaking
        {
            get
            {
                return _isSpeaking;
            }
            set
            {
                if (_isSpeaking == value)
                {
                    return;
                }

                _isSpeaking = value;
                OnPropertyChanged("ActionStatus");
                OnPropertyChanged("IsSpeaking");
            }
        }

        public string ActionStatus
        {
            get
            {
                // Typing takes precedence when both flags are set; null means no status to show.
                if (IsTyping)
                {
                    return $"{Name} {StringTable.Typing}";
                }

                if (IsSpeaking)
                {
                    return $"{Name} {StringTable.Speaking}";
                }

                return null;
            }
        }

        public bool IsRecording
        {
            get
            {
                return _isRecording;
            }
            set
            {
                if (_isRecording == value)
                {
                    return;
                }

                _isRecording = value;
                OnPropertyChanged("IsRecording");
            }
        }

        public bool IsInAudioMode
        {
            get
            {
                return _isInAudioMode;
            }
            set
            {
                if (_isInAudioMode == value)
                {
                    return;
                }

                _isInAudioMode = value;
                OnPropertyChanged("IsInAudioMode");
            }
        }

        public MessageInputMethod InputMethod
        {
            get
            {
                return _inputMethod;
            }
            set
            {
                if (_inputMethod == value)
                {
                    return;
                }

                _inputMethod = value;
                // Both derived flags read InputMethod, so bindings to them are refreshed along
                // with it.
                OnPropertyChanged("IsTextInput");
                OnPropertyChanged("IsAudioInput");
                OnPropertyChanged("InputMethod");
            }
        }

        public bool IsTextInput
        {
            get
            {
                return InputMethod == MessageInputMethod.Text;
            }
        }

        public bool IsAudioInput
        {
            get
            {
                return InputMethod == MessageInputMethod.Audio;
            }
        }

        public IReadOnlyList<MessageViewModel> Messages => _messages.Value;

        public ISupportIncrementalLoading MessagesLoader
        {
            get
            {
                // Forces the lazy list so that the loader its factory creates has been assigned
                // before it is returned.
                var _ = _messages.Value;
                return _messagesLoader;
            }
        }

        public event System.Action<MessageViewModel> MessageToSendAdded;

        public MessageListViewModel(ContactViewModel contact, TransportListener http, AppState context)
        {
            var to = contact.Data.ContactId;
            if (string.IsNullOrEmpty(to))
            {
                throw new ArgumentNullException(nameof(to));
            }

            _to = to;
            _context = context;
            _messageFactory = (m, list) => new MessageViewModel(m, this, context);
            _contact = contact;
            _isReversed = context.Config.ReverseMessageList;

            _messages = new Lazy<IReadOnlyList<MessageViewModel>>(() =>
            {
                // Reversed mode swaps the arguments so later times sort first; e.g. times 1 and 2
                // list as 2, 1 instead of 1, 2.
                Comparison<MessageViewModel> c = _isReversed ?
                    new Comparison<MessageViewModel>((b, a) => a.Data.Time.CompareTo(b.Data.Time)) :
                    new Comparison<MessageViewModel>((a, b) => a.Data.Time.CompareTo(b.Data.Time));
                var sorted = new SortedReadOnlyObservableCollection<MessageViewModel>(c);
                // The loader reads this user's conversation with the partner in batches of
                // IncrementalLoadSize. The factory wraps each stored Message and receives the
                // current list in oldest-first order, reversed back when the display is
                // newest-first.
                var loader = new StorageCollection<Message, MessageViewModel>(context.Storage, StorageKey.Get(context.UserId, to), m => _messageFactory(m, _isReversed ? sorted.Reverse() : sorted)).WithItems(context.Config.IncrementalLoadSize);
                _messagesLoader = loader;
                sorted.AddSource(loader);
                sorted.CollectionChanged += (sender, e) =>
                {
                    // Raises MessageToSendAdded only for a single item inserted at the newest
                    // sorted position (the first when reversed) that this user sent.
                    if (e.Action == NotifyCollectionChangedAction.Add &&
                        e.NewStartingIndex == (_isReversed ? 0 : sorted.Count - 1) &&
                        ((MessageViewModel)e.NewItems[0]).SendFromMe)
                    {
                        MessageToSendAdded?.Invoke((MessageViewModel)e.NewItems[0]);
                    }
                };
                return sorted;
            });

            http.On<Message>(m => { OnMessage(m); return Tasks.Completed; });
            http.On<Typing>(m => { OnTyping(m); return Tasks.Completed; });
            http.On<Speaking>(m => { OnSpeaking(m); return Tasks.Completed; });
        }

        /// <summary>
        /// Stores the draft only when it changed, and sends Typing only when the draft goes from
        /// empty to non-empty. Typing h then hi sends one signal; clearing and typing again sends
        /// another.
        /// </summary>
        public async Task Draft(string text)
        {
            string oldText = _contact.DraftMessage;
            if (oldText != text)
            {
                _contact.SetDraft(text);
            }

            if (string.IsNullOrEmpty(oldText) && !string.IsNullOrEmpty(text))
            {
                await _context.Transport.Put(new Typing { From = _context.UserId, To = _to });
            }
        }

        public Task Send(string text)
        {
            // After TrimAll, null or empty text returns a completed task without sending and
            // leaves the draft in place.
            text = text?.TrimAll();
            if (string.IsNullOrEmpty(text))
            {
                return Task.FromResult(0);
            }

            // The draft is cleared before sending, so the contact no longer holds the text being
            // sent.
            _contact.SetDraft(null);
            return Send(new Message { Text = text });
        }

        public async Task SendImage(ImageLocation location = ImageLocation.PhotoLibrary | ImageLocation.Camera)
        {
            string id = null;
            using (var stream = await _context.Media.PickImage(location))
            {
                // A null stream means no image was picked, so nothing is stored or sent.
                if (stream == null)
                {
                    return;
                }

                // The image is stored locally under the returned id, and the stream is disposed
                // before sending; the message carries only that id.
                id = await _context.LocalBlob.Put(stream);
            }
            await Send(new Message { ImageId = id });
        }

        public async Task BeginAudio()
        {
            try
            {
                // Recording is flagged before capture begins; if starting capture throws, the flag
                // is reset and no Speaking signal goes out.
                IsRecording = true;
                _context.Media.BeginCaptureAudio();
            }
            catch
            {
                IsRecording = false;
                return;
            }

            await _context.Transport.Put(new Speaking { From = _context.UserId, To = _to });
        }

        public async Task EndAudio(bool send = true)
        {
            // Cleared first so the recording state ends even when capture fails or the clip is
            // discarded.
            IsRecording = false;
            Stream stream;
            try
            {
                stream = _context.Media.EndCaptureAudio();
            }
            catch
            {
                // A failure while stopping capture is swallowed and nothing is sent.
                return;
            }

            if (stream == null || !send)
            {
                stream?.Dispose();
                return;
            }

            using (stream)
            {
                await SendAudio(stream);
            }
        }

        public async Task SendAudio(Stream stream)
        {
            if (stream == null)
            {
                return;
            }

            // Clips of 200 ms or less are dropped without being stored, e.g. a tap that starts and
            // immediately ends recording.
            var duration = WaveFile.GetDuration(stream);
            if (duration <= TimeSpan.FromMilliseconds(200))
            {
                return;
            }

            // Rewinds so LocalBlob.Put reads from the first byte, wherever the duration read left
            // the position.
            stream.Seek(0, SeekOrigin.Begin);
            string id = await _context.LocalBlob.Put(stream);
            await Send(new Message { AudioId = id, AudioDuration = duration });
        }

        public async Task SendContactCard(string contactId)
        {
            await Send(new Message { ContactCard = contactId });
        }

        private async Task Send(Message message)
        {
            // From and UserId both get this user's id; the Lamport time is the value the sorted
            // list orders by.
            message.From = message.UserId = _context.UserId;
            message.To = _to;
            message.Time = LamportTimestamp.Current.Next();
            // Reading Messages builds the lazy list if needed. The factory gets the same
            // oldest-first view the loader passes, and Send is awaited on the resulting view
            // model.
            await _messageFactory(message, _isReversed ? Messages.Reverse() : Messages).Send();
        }

        public async Task Clear()
        {
            var yes = await _context.UI.Confirm(string.Empty, StringTable.ClearMessageConfirmation, StringTable.Yes, StringTable.No);
            if (yes)
            {
                var enumerator = _context.Storage.All<Message>(StorageKey.Get(_context.UserId, _to));
                // Pages through every stored message of this conversation, deleting each batch
                // concurrently and awaiting the whole batch before loading the next.
                while (enumerator.HasMore)
                {
                    var batch = await enumerator.LoadMoreAsync();
                    await Task.WhenAll(batch.Select(m => _context.Storage.Delete<Message>(m.GetKey())));
                }
            }
        }

        public IEnumerable<Command> GetCommands()
        {
            // Evaluated only when enumerated; the clear command is offered only when the list
            // holds at least one message, and checking builds the list if needed.
            if (Messages.Any())
            {
                yield return new Command(() => Clear()) { Name = StringTable.ClearMessages };
            }
        }

        private void OnMessage(Message m)
        {
            // Any incoming message clears both indicators; unlike the typing and speaking
            // handlers, it does not check the sender.
            IsSpeaking = IsTyping = false;
        }

        private void OnTyping(Typing m)
        {
            // Signals from anyone but this conversation's partner are ignored.
            if(m.From != _to)
            {
                return;
            }

            ExceptionHandler.Try(async () =>
            {
                // The indicator stays on for two seconds after each signal, then turns off.
                IsTyping = true;
                await Task.Delay(TimeSpan.FromSeconds(2));
                IsTyping = false;
            });
        }

        private void OnSpeaking(Speaking m)
        {
            if (m.From != _to)
            {
                return;
            }

            ExceptionHandler.Try(async () =>
            {
                IsSpeaking = true;
                await Task.Delay(TimeSpan.FromSeconds(2));
                IsSpeaking = false;
            });
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot lead to a null invocation.
            var pc = PropertyChanged;
            if (pc != null)
            {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
