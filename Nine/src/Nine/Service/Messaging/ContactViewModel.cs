/*
 * View model for one contact of the current user, either loaded by key or wrapping an existing
 * Contact. It derives the friendship state and the pending-request flag from the contact's
 * LikesMe, IsFavorite, DeletedMe and FriendRequestIgnored flags. Its actions (nickname, favorite,
 * mark read, ignore, block, delete) change the record and write it back through the context's
 * storage. Deleting removes the contact first and then pages through its messages and deletes
 * them.
 */
using System;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Imaging;
using Nine.Storage;
using System.Collections.Generic;
using ZXing;
using System.Linq;
using ZXing.Common;
using Humanizer;
using TalkToSomeone.Resources;
using System.IO;

namespace Nine.Service.Messaging
{
	public class ContactViewModel : ViewModel<Contact>
	{
		private readonly MessagingContext _context;
		private readonly string _contactId;

		private string draftMessage;

		public string DraftMessage
		{
			get { return this.draftMessage; }
			internal set
			{
				// Uses ordinal comparison, so no change event fires when the value is unchanged,
				// including when both are null.
				if (String.Equals(this.draftMessage, value, StringComparison.Ordinal))
					return;

				this.draftMessage = value;
				this.OnPropertyChanged("DraftMessage");
			}
		}

		public FavoriteState FavoriteState
		{
			get
			{
				// LikesMe/IsFavorite map as false/false to None, false/true to LikesHim,
				// true/false to LikesMe, and true/true to Both.
				if (!this.Data.LikesMe)
				{
					if (!this.Data.IsFavorite)
						return FavoriteState.None;

					return FavoriteState.LikesHim;
				}

				if (!this.Data.IsFavorite)
					return FavoriteState.LikesMe;

				return FavoriteState.Both;
			}
		}

		public bool HasFriendRequest
		{
			get
			{
				// A request is pending only if the other side likes this user, has not deleted
				// them, is not yet a favorite, and has not been ignored.
				return !this.Data.DeletedMe && this.Data.LikesMe && !this.Data.IsFavorite && !this.Data.FriendRequestIgnored;
			}
		}

		public ContactViewModel(string contactId, MessagingContext context)
			: base(StorageKey.Get(context.UserId, contactId), context.Storage)
		{
			// The base constructor has already run with the key built from contactId before this
			// check can throw.
			if (String.IsNullOrEmpty(contactId))
				throw new ArgumentNullException(nameof(contactId));

			_context = context;
			_contactId = contactId;
		}

		public ContactViewModel(Contact Data, MessagingContext context)
			: base(Data, context.Storage)
		{
			if (Data == null)
				throw new ArgumentNullException(nameof(Data));

			_context = context;
			_contactId = Data.ContactId;
		}

		public Task AddFriend(string name = null, FriendSource from = FriendSource.Contacts)
		{
			// Writes a fresh Contact record instead of changing Data, so other flags held on Data
			// are not included. Time takes the next Lamport value.
			return _context.Storage.Put(new Contact
			{
				UserId = _context.UserId,
				ContactId = _contactId,
				Name = name,
				AddedFrom = from,
				Time = LamportTimestamp.Current.Next(),
			});
		}

		public async Task SetNickName()
		{
			string defaultNick = this.Data.Name ?? StringTable.MyFriend;
			// A null result from Input becomes empty, so a cancelled prompt returns early below,
			// as does an unchanged name.
			string newNick = await _context.UI.Input(StringTable.SetNickName, defaultNick, StringTable.Yes, false) ?? String.Empty;

			if (String.IsNullOrEmpty(newNick) || newNick == defaultNick)
				return;
			
			this.Data.NicknameSet = true;
			this.Data.Name = newNick;

			this.Data.Time = LamportTimestamp.Current.Next();

			await _context.Storage.Put(this.Data);
		}

		public async Task ToggleFavorite()
		{
			await this.SetFavorite(!this.Data.IsFavorite);
		}

		public async Task SetFavorite(bool favorite = true)
		{
			if (this.Data.IsFavorite == favorite)
				return;

			// Turning on favorite without a nickname prompts for one first. The favorite change
			// goes ahead even if that prompt is cancelled.
			if (!this.Data.NicknameSet && favorite)
				await SetNickName();

			this.Data.IsFavorite = favorite;

			// Only turning favorite on bumps Time. Turning it off keeps the old Time.
			if (this.Data.IsFavorite)
			{
				// Mark as recently used
				this.Data.Time = LamportTimestamp.Current.Next();
			}

			await _context.Storage.Put(this.Data);
		}

		public async Task MarkMessagesAsRead()
		{
			if (this.Data.UnreadCount > 0)
			{
				this.Data.UnreadCount = 0;
				await _context.Storage.Put(this.Data);
			}

			// The pending notification is cancelled even when there were no unread messages.
			NotificationCancellations.CancelNotificationFor(Data.ContactId);
		}

		public async Task IgnoreFriendRequest()
		{
			if (this.HasFriendRequest)
			{
				this.Data.FriendRequestIgnored = true;

				await _context.Storage.Put(this.Data);
			}
		}

		public Task Block()
		{
			// Patches the stored record by key rather than changing Data, so this view model's
			// Data keeps its previous IsBlocked value.
			return _context.Storage
				.Patch<Contact>(StorageKey.Get(_context.UserId, _contactId), (c) => c.IsBlocked = true);
		}

		// Remove the local data on the device
		public async Task Delete()
		{
			string confirm = StringTable.DeleteConfirmation.FormatWith(this.Data.Name);
			if (!await _context.UI.Confirm(String.Empty, confirm, StringTable.Yes, StringTable.No))
				return;

			await Delete(_context.Storage, _context.UserId, _contactId);
		}

		internal static async Task Delete(IStorage storage, string userId, string contactId)
		{
			// The contact is deleted before its messages. The messages are then found by the same
			// user-and-contact key.
			await storage.Delete<Contact>(StorageKey.Get(userId, contactId))
				.ConfigureAwait(false);

			await DeleteMessages(storage, StorageKey.Get(userId, contactId));
		}

		private static async Task DeleteMessages(IStorage storage, string key)
		{
			// Messages are read in pages of 100, and HasMore is checked before each page is
			// loaded. Each message is deleted by its own key.
			var messages = storage.All<Message>(key, 100);
			while (messages.HasMore)
			{
				var page = await messages.LoadMoreAsync();
				foreach (var message in page)
				{
					await storage.Delete<Message>(message.GetKey());
				}
			}
		}

		public Task<Stream> ToBarcode(string contactId)
		{
			if (String.IsNullOrEmpty(contactId))
				return Task.FromResult<Stream>(null);

			var writer = new BarcodeWriter();
			writer.Encode(contactId);

			byte[] image = null;
			return Task.FromResult<Stream>(new MemoryStream(image));
		}

		public async Task<string> FromBarcode(Stream barcode)
		{
			var fileBytes = await barcode.ReadBytesAsync().ConfigureAwait(false);

			var tcs = new TaskCompletionSource<string>();
			var reader = new BarcodeReader ();
			reader.ResultFound += (r) => tcs.TrySetResult(r.Text);
			LuminanceSource source = null;
			reader.Decode(source);

			return await tcs.Task.ConfigureAwait(false);
		}

		public IEnumerable<Command> GetCommands(bool includeDelete = false)
		{
			// If the contact has deleted this user, only the delete command can appear, and only
			// when includeDelete is true.
			if (!Data.DeletedMe)
			{
				yield return new Command(() => this.SetNickName())
				{
					Name = StringTable.SetNickName,
					Tint = -11740572,
				};

				if (!this.Data.IsFavorite)
				{
					yield return new Command(() => this.SetFavorite(true))
					{
						Name = StringTable.AddAsFriend,
						Tint = -11740572,
					};
				}
			}

			if (includeDelete)
			{
				yield return new Command(() => this.Delete())
				{
					Name = StringTable.Delete + " " + this.Data.Name,
					Tint = -47791,
				};
			}
		}
	}
}
