/*
 * Backs the screen for a single contact. It exposes friend-request state, a context-dependent list
 * of commands, and actions that change the contact and save it through the AppState storage. Every
 * public action is wrapped in ExceptionHandler.Try with the OperationFailed message. Most actions
 * edit Data and then Put the whole object. Block and Unblock instead patch the stored contact by
 * key. Deleting removes the contact record first and then starts a background sweep of its
 * messages that the caller does not wait for.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Service.Application;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Compatibility;
using Nine.Transport;
using static System.LamportTimestamp;

namespace TalkToSomeone
{
    public class ContactViewModel : ViewModel<Contact>
    {
        readonly AppState _context;
        readonly string _contactId;

        public string DraftMessage { get; private set; }
        /// <summary>
        /// True only when all four flags line up. For example, LikesMe=true with DeletedMe,
        /// IsFavorite and FriendRequestIgnored all false gives true, and favoriting or ignoring the
        /// contact turns it false.
        /// </summary>
        public bool HasFriendRequest => !Data.DeletedMe &&
                                         Data.LikesMe &&
                                        !Data.IsFavorite &&
                                        !Data.FriendRequestIgnored;

        /// <summary>
        /// The key built here from UserId and contactId is the same one that Block, Unblock and
        /// Delete rebuild.
        /// </summary>
        public ContactViewModel(string contactId, AppState context)
            : base(StorageKey.Get(context.UserId, contactId), context.Storage, context.View)
        {
            _context = context;
            _contactId = contactId;
        }

        public ContactViewModel(Contact contact, AppState context)
            : base(contact, context.Storage, context.View, true)
        {
            _context = context;
            _contactId = contact.ContactId;
        }

        /// <summary>
        /// The only place DraftMessage is set.
        /// </summary>
        internal void SetDraft(string text) => DraftMessage = text;

        public Task SetNickName()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // The prompt is prefilled with the current name, or MyFriend when there is none.
                // Empty input or an unchanged name leaves Data untouched and saves nothing.
                var nickName = Data.Name ?? StringTable.MyFriend;
                var userName = await _context.UI.Input(StringTable.SetNickName, nickName, StringTable.Yes);

                if (string.IsNullOrEmpty(userName) || userName == nickName)
                    return;

                Data.NicknameSet = true;
                Data.Name = userName;
                // Advances Time with the next Lamport timestamp so the edit carries a newer time
                // than before.
                Data.Time = Current.Next();

                await _context.Storage.Put(Data);
            });
        }

        public Task SetFavorite(bool favorite=true)
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // Asking for the state the contact already has saves nothing.
                if (Data.IsFavorite == favorite)
                    return;

                // The first time a contact is favorited without a nickname, the user is prompted
                // for one. SetNickName saves the contact itself, so a name that is entered is
                // stored before the favorite flag. Cancelling the prompt still goes on to favorite
                // the contact.
                if (!Data.NicknameSet && favorite)
                    await SetNickName();

                Data.IsFavorite = favorite;
                // Time moves forward only when favoriting, not when unfavoriting.
                if (Data.IsFavorite)
                    Data.Time = Current.Next();

                await _context.Storage.Put(Data);
            });
        }

        public Task MarkMessagesAsRead()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // The Put is skipped when the count is already zero, but the notification is
                // cancelled in every case.
                if (Data.UnreadCount > 0)
                {
                    // Clear unread count
                    Data.UnreadCount = 0;
                    await _context.Storage.Put(Data);
                }

                // Clear notification for this contact
                NotificationCancellations.CancelNotificationFor(Data.ContactId);
            });
        }

        public Task IgnoreFriendRequest()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // Does nothing unless a friend request is currently showing.
                if (HasFriendRequest)
                {
                    Data.FriendRequestIgnored = true;
                    await _context.Storage.Put(Data);
                }
            });
        }

        public Task Block()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // Patches the stored record by key instead of saving Data.
                await _context.Storage.Patch<Contact>(StorageKey.Get(_context.UserId, _contactId), c =>
                {
                    c.IsBlocked = true;
                });
            });
        }

        public Task Unblock()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                await _context.Storage.Patch<Contact>(StorageKey.Get(_context.UserId, _contactId), c =>
                {
                    c.IsBlocked = false;
                });
            });
        }

        public Task ReportAbuse()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // The report goes through the transport and is not written to local storage. The
                // toast appears only after Put completes without an exception.
                await _context.Transport.Put(new ReportAbuse
                {
                    UserId = _context.UserId,
                    ContactId = _contactId,
                });

                _context.UI.Toast("", StringTable.ThanksForReporting);
            });
        }

        public Task Delete(bool confirm=true)
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                // confirm=false skips the prompt, and declining the prompt returns without
                // deleting anything.
                if (confirm)
                {
                    var message = string.Format(StringTable.DeleteConfirmation, Data.Name);
                    if (!await _context.UI.Confirm("", message, StringTable.Yes, StringTable.No))
                        return;
                }

                await Delete(_context.Storage, _context.UserId, _contactId);
            });
        }

        /// <summary>
        /// Static so that code without a view model can call it. The contact is removed first. The
        /// message sweep is then started without awaiting, so this task finishes before the
        /// messages are gone.
        /// </summary>
        internal static async Task Delete(IStorage storage, string userId, string contactId)
        {
            // Remove the contact
            await storage.Delete<Contact>(StorageKey.Get(userId, contactId))
                         .ConfigureAwait(false);

            DeleteMessages(storage, StorageKey.Get(userId, contactId));
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. Exceptions are routed through
        /// ExceptionHandler.Try, and the task that Try returns is dropped by Ignore.
        /// </summary>
        internal static async void DeleteMessages(IStorage storage, string key)
        {
            // Remove this contact's messages
            ExceptionHandler.Try(async () =>
            {
                await Task.Yield(); // Causes the task to return immediately

                // count is passed to All and is also used as the pause in milliseconds between
                // loads, which is 10 ms here.
                var count = 10;
                var messages = storage.All<Message>(key, count);
                // Keeps loading and deleting until the paged result reports that nothing more
                // remains.
                while (messages.HasMore)
                {
                    await Task.Delay(count); // Give other tasks a chance to proceed

                    foreach (var m in await messages.LoadMoreAsync().ConfigureAwait(false))
                    {
                        await Task.Yield(); // Causes the task to return immediately
                        await storage.Delete<Message>(m.GetKey())
                                     .ConfigureAwait(false);
                    }
                }
            }).Ignore();
        }

        /// <summary>
        /// Built as an iterator, so Data is read when the sequence is enumerated, not when this
        /// method is called. For example, a compact call on a favorited contact who has not deleted
        /// me yields only the SetNickName command.
        /// </summary>
        public IEnumerable<Command> GetCommands(bool includeDelete=false, bool compact=false)
        {
            if (!Data.DeletedMe)
            {
                if (!Data.IsFavorite)
                {
                    yield return new Command(() => SetFavorite(true))
                    {
                        Name = StringTable.AddAsFriend,
                        Tint = -27392,
                    };
                }
                yield return new Command(() => SetNickName())
                {
                    Name = StringTable.SetNickName,
                    Tint = -11740572,
                };
            }

            // Compact mode leaves out the Report Abuse and Block/Unblock commands.
            if (!compact)
            {
                yield return new Command(() => ReportAbuse())
                {
                    Name = StringTable.ReportAbuse,
                    Tint = -47791
                };
                if (!Data.DeletedMe)
                {
                    if (!Data.IsBlocked)
                    {
                        yield return new Command(() => Block())
                        {
                            Name = StringTable.Block,
                            Tint = -47791
                        };
                    }
                    else
                    {
                        yield return new Command(() => Unblock())
                        {
                            Name = StringTable.Unblock,
                            Tint = -47791
                        };
                    }
                }
            }

            if (includeDelete)
            {
                // The compact label is just Delete. Otherwise the contact's name is appended, so
                // Delete plus a space and the name.
                var name = compact ? StringTable.Delete : StringTable.Delete + " " + Data.Name;
                // Passes true so that the confirmation prompt is shown.
                yield return new Command(() => Delete(true))
                {
                    Name = name,
                    Tint = -47791
                };
            }
        }
    }
}
