/*
 * Keeps the signed-in user's Profile record loaded and writes the user's settings back to synced
 * storage. Each Change method runs inside ExceptionHandler.Try. It returns early when the value is
 * unchanged, otherwise it edits Data and puts the whole profile back. OnDataChanged then applies
 * the profile's theme, language and background to the shared AppTheme, the StringTable culture and
 * BackgroundImage, and asks the view to refresh. The Connects collection tracks linked social
 * accounts, which LinkAccountTo adds or removes and Logout checks before asking for confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Application;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Blobs;
using Nine.Storage.Syncing;
using Nine.Transport;

namespace TalkToSomeone
{
    /// <summary>
    /// Key is the user id, and Data is the stored Profile, or the one built by OnCreate when
    /// storage has none.
    /// </summary>
    public class ProfileViewModel : ViewModel<Profile>
    {
        /// <summary>
        /// Set only by OnDataChanged, to the blob URI of the profile's background image id. It
        /// stays null until an id different from the last applied one appears.
        /// </summary>
        public string BackgroundImage { get; set; }

        public IReadOnlyList<Nine.Service.Connect> Connects { get; }

        /// <summary>
        /// Needs both the config flag and a non-empty image URI. For example, with the flag on and
        /// BackgroundImage empty, the button stays hidden.
        /// </summary>
        public bool ShowResetBackground => _config.ShowResetBackground && !string.IsNullOrEmpty(BackgroundImage);

        /// <summary>
        /// Provider names are matched ignoring case, so a stored "facebook" also counts.
        /// </summary>
        public bool IsConnectedToFacebook =>
            Connects.Any(c => "Facebook".Equals(c.Provider, StringComparison.OrdinalIgnoreCase));

        public bool IsConnectedToMicrosoft =>
            Connects.Any(c => "Microsoft".Equals(c.Provider, StringComparison.OrdinalIgnoreCase));

        public bool IsConnectedToWeibo =>
            Connects.Any(c => "Weibo".Equals(c.Provider, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Raised only after Account.Logout completes, and only when the user confirmed or has a
        /// linked account.
        /// </summary>
        public event Action LoggedOut;

        /// <summary>
        /// The user id is read from the context and checked before the base constructor loads any
        /// data. An empty id throws ArgumentException without touching storage.
        /// </summary>
        public ProfileViewModel(AppState context, MessagingConfig config)
            : this(EnsureNotNull(context.UserId), context, config)
        {
        }

        /// <summary>
        /// The base constructor loads the profile under context.UserId, or creates and stores it.
        /// </summary>
        public ProfileViewModel(string userId, AppState context, MessagingConfig config)
            : base(EnsureNotNull(context.UserId), context.Storage, context.View)
        {
            _context = context;
            _config = config;

            // Connect records are stored under the user id, so only this user's linked accounts
            // are listed.
            var connects = new StorageCollection<Nine.Service.Connect>(context.Storage, context.UserId).WithAllItems(100);
            // Any add or remove refreshes collection views, so the IsConnectedTo flags are read
            // again.
            connects.CollectionChanged += (sender, e) => context.View.UpdateView(ViewChange.Collection);
            Connects = connects;

            // Applies the loaded profile's theme, language and background once _context and
            // _config are assigned, because OnDataChanged reads both.
            OnDataChanged();
        }

        static string EnsureNotNull(string userId)
        {
            if (string.IsNullOrEmpty(userId))
                throw new ArgumentException("userId");

            return userId;
        }

        // Handle the create; it runs inside the base constructor, before _config is set, so the
        // first run's AppViewModel fills in the default language
        protected override Profile OnCreate()
        {
            return new Profile
            {
                UserId = Key,
                Language = _config?.DefaultLanguage,
                Locale = _config?.DefaultLanguage,
            };
        }

        public Task ChangeMode(PairingMode mode)
        {
            return ExceptionHandler.Try(async () =>
            {
                // Choosing the mode already set writes nothing and leaves PairingModeChoosen as it
                // was.
                if (mode == Data.PairingMode)
                    return;

                Data.PairingMode = mode;
                Data.PairingModeChoosen = true;
                // Storage is written with the whole profile. The base subscription on this key
                // passes the stored change back into Data and OnDataChanged.
                await _context.Storage.Put(Data);
            });
        }

        public Task ChangeAgeGroup(AgeGroup age)
        {
            return ExceptionHandler.Try(async () =>
            {
                if (age == Data.AgeGroup)
                    return;

                Data.AgeGroup = age;
                await _context.Storage.Put(Data);
            });
        }

        public Task ChangeLanguage(string language)
        {
            return ExceptionHandler.Try(async () =>
            {
                // If it's null, then just use the default
                language = language ?? _config.DefaultLanguage;
                // Fills a stored null with the default so the comparison below works. For example,
                // with a stored null, a default of "en" and a call with null, both sides are "en"
                // and nothing is written.
                Data.Language = Data.Language ?? _config.DefaultLanguage;

                if (language == Data.Language)
                    return;

                // When we change the language, we apply the language to locale also
                if (Data.Locale == Data.Language || string.IsNullOrEmpty(Data.Locale))
                {
                    Data.Locale = language;
                }

                Data.Language = language;
                await _context.Storage.Put(Data);
            });
        }

        public Task ChangeLocale(string locale)
        {
            return ExceptionHandler.Try(async () =>
            {
                if (locale == Data.Locale)
                    return;

                // A null locale is stored as the default language.
                Data.Locale = locale ?? _config.DefaultLanguage;
                await _context.Storage.Put(Data);
            });
        }

        public Task ChangeTheme(ThemeType theme)
        {
            return ExceptionHandler.Try(async () =>
            {
                if (theme == Data.ThemeType)
                    return;

                Data.ThemeType = theme;
                await _context.Storage.Put(Data);
            });
        }

        public Task ResetBackground()
        {
            // Clears BackgroundImageId through a Patch on the stored profile rather than by
            // editing Data. OnDataChanged then picks up the new id.
            return ExceptionHandler.Try<bool>(async () =>
           {
               return await _context.Storage.Patch<Profile>(_context.UserId, p =>
               {
                   p.BackgroundImageId = null;
               });
           }, false);
        }

        public Task ChangeBackground()
        {
            return ExceptionHandler.Try(async () =>
            {
                var size = _context.UI.GetWindowSize();
                // The longer window side bounds the picked image, with a floor of 1024. For
                // example, 800x1280 gives 1280 and 640x480 gives 1024.
                var max = Math.Max(Math.Max(size.Width, size.Height), 1024);
                var stream = await _context.Media.PickImage(Nine.Application.ImageLocation.Library, max);
                // The picked stream is disposed after the upload below finishes or fails.
                using (stream)
                {
                    await ChangeBackground(stream);
                }
            });
        }

        public Task ChangeBackground(Stream stream)
        {
            return ExceptionHandler.Try(async () =>
            {
                if (stream == null)
                    return;

                // Storing locally first gives the id. When that id equals the current one, nothing
                // is written or uploaded.
                var imageId = (stream != null) ? await _context.LocalBlob.Put(stream) : null;
                if (imageId != Data.BackgroundImageId)
                {
                    Data.BackgroundImageId = imageId;
                    await _context.Storage.Put(Data);

                    // LocalBlob.Put has just read the stream, so it is rewound before the same
                    // bytes go to the remote blob store. This needs a seekable stream.
                    stream.Seek(0, SeekOrigin.Begin);
                    // Uploaded under the local id, so both stores refer to the image by the same
                    // key.
                    await ((IBlobStorage)_context.Blob).Put(imageId, stream);
                }
            });
        }

        /// <summary>
        /// Works as a toggle. An existing link for oauth.Schema leads to an unlink prompt, and a
        /// missing one to authentication and connect.
        /// </summary>
        public Task LinkAccountTo(OAuthSettings oauth,
            Func<OAuthSettings, Task<ConnectUser>> authenticate,
            Func<Task<bool>> confirm = null)
        {
            return ExceptionHandler.Try(async () =>
            {
                if (authenticate == null || oauth == null)
                    throw new ArgumentNullException(nameof(LinkAccountTo));

                // Without a caller-supplied prompt, the default asks a Yes/No unlink question.
                confirm = confirm ?? (() => Confirm_Unlink());

                // Confirm if the user really wants to unlink
                if (Connects.Any(c => string.Equals(oauth.Schema, c.Provider, StringComparison.OrdinalIgnoreCase)))
                {
                    var unlink = await confirm();
                    if (unlink)
                    {
                        // Remove our connect model
                        await Account.Disconnect(_context.Transport, oauth.Schema);
                        await _context.Storage.Delete<Nine.Service.Connect>(StorageKey.Get(_context.UserId, oauth.Schema));
                    }
                    // Returns whether or not the unlink was confirmed, so an existing link never
                    // starts a new authentication.
                    return;
                }

                try
                {
                    // Authenticate via OAuth, grab the ID asynchronously
                    var connect = await authenticate(oauth);

                    // Connect the account (the account might be merged if it has been already connected to another)
                    var account = await Account.Connect(_context.Transport, connect);

                    // If the connect succeeded, store the connect
                    if (account != null)
                    {
                        // Store the model locally
                        await (_context.Storage.Put(new Nine.Service.Connect
                        {
                            UserId = _context.UserId,
                            Provider = connect.Provider,
                        }));
                    }
                }
                catch
                {
                    // Any failure in authentication or connect shows a one-button message instead
                    // of reaching ExceptionHandler.
                    await _context.UI.Confirm("", StringTable.LinkAccountFailed, StringTable.Yes, null);
                }
            });
        }

        protected override void OnDataChanged()
        {
            // Every ThemeType other than Light maps to the Dark palette.
            var theme = (Data.ThemeType == ThemeType.Light) ? AppTheme.Light : AppTheme.Dark;
            // Compares against the two shared instances, so the view refreshes only on a real
            // switch.
            if (theme != AppTheme.Current)
            {
                AppTheme.Current = theme;
                View.UpdateView(ViewChange.Theme);
            }

            var language = (Data.Language ?? _config.DefaultLanguage);
            // s_language is static and shared by all instances. The culture changes and the view
            // refreshes only when the effective language differs from the one last applied
            // anywhere.
            if (s_language != language)
            {
                s_language = language;
                StringTable.Culture = new System.Globalization.CultureInfo(language);
                View.UpdateView(ViewChange.Language);
            }

            // The URI is looked up again only when the image id changes.
            if (_lastImageId != Data.BackgroundImageId)
            {
                _lastImageId = Data.BackgroundImageId;
                BackgroundImage = _context.Blob.GetUri(_lastImageId);
            }
        }

        public Task<ContactViewModel> AddFriend(string contactId, string name = null, FriendSource from = FriendSource.Match)
        {
            return ExceptionHandler.Try(async () =>
            {
                // The Lamport timestamp from Current.Next() gives the new contact an ordering
                // value.
                var contact = new Contact
                {
                    UserId = _context.UserId,
                    ContactId = contactId,
                    Name = name,
                    AddedFrom = from,
                    Time = LamportTimestamp.Current.Next(),
                };

                await _context.Storage.Put(contact);

                // Create a contact-related view for the result
                return new ContactViewModel(contact, _context);
            }, null);
        }

        public Task SendFeedback(string content, string email = null)
        {
            return ExceptionHandler.Try(async () =>
            {
                // Empty or whitespace content sends nothing and shows no toast.
                if (string.IsNullOrWhiteSpace(content))
                    return;

                // Set the feedback
                await _context.Transport.Put(new Feedback
                {
                    UserId = _context.UserId,
                    Content = content,
                    Email = email,
                    OperatingSystem = _context.Info?.Platform ?? default(Nine.Application.PlatformName),
                    ClientVersion = AppViewModel.Version,
                });

                // Show a toast
                _context.UI.Toast("", StringTable.ThanksForFeedback);
            });
        }

        public Task Logout()
        {
            return ExceptionHandler.Try(async () =>
            {
                // Confirm if the user is signed in with an account
                var confirmLogout = Connects.Count > 0;
                if (!confirmLogout)
                {
                    // Confirm the logout if user has no account connected
                    confirmLogout = await _context.UI.Confirm("", StringTable.LogoutWarning, StringTable.Yes, StringTable.No);
                }

                if (confirmLogout)
                {
                    await Account.Logout(_context.Transport);
                    // If Account.Logout throws, the event is not raised.
                    LoggedOut?.Invoke();
                }
            });
        }

        /// <summary>
        /// The default unlink prompt used by LinkAccountTo.
        /// </summary>
        private Task<bool> Confirm_Unlink()
        {
            return _context.UI.Confirm("", StringTable.UnlinkAccount + "?", StringTable.Yes, StringTable.No);
        }

        // Current language in use
        static string s_language;

        readonly MessagingConfig _config;
        readonly AppState _context;
        /// <summary>
        /// The last background image id turned into BackgroundImage. It starts null.
        /// </summary>
        string _lastImageId;
    }
}
