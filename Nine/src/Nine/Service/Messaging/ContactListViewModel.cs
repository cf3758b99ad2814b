/*
 * Exposes a user's contacts as view models for a chat list: a storage-backed collection feeds one
 * list sorted newest first, and two filtered views split that list into favorites and the rest.
 * Callers can await the first contact to appear, and one command bulk-deletes contacts after the
 * user confirms. Each list setter raises a change notification only when the list reference
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Service;
using Nine.Storage;
using TalkToSomeone.Resources;

namespace Nine.Service.Messaging
{
	public class ContactListViewModel : INotifyPropertyChanged
	{
		private readonly MessagingContext _context;
		private readonly StorageCollection<Contact, ContactViewModel> _collection;

		/// <summary>
		/// This is the same object that feeds Contacts, exposed so a list control can request more
		/// items on demand.
		/// </summary>
		public ISupportIncrementalLoading ContactsLoader
		{
			get { return _collection; }
		}

		private IReadOnlyList<ContactViewModel> contacts;

		public IReadOnlyList<ContactViewModel> Contacts
		{
			get { return this.contacts; }
			private set
			{
				if (this.contacts == value)
					return;

				this.contacts = value;
				this.OnPropertyChanged("Contacts");
			}
		}

		private IReadOnlyList<ContactViewModel> friends;

		public IReadOnlyList<ContactViewModel> Friends
		{
			get { return this.friends; }
			private set
			{
				if (this.friends == value)
					return;

				this.friends = value;
				this.OnPropertyChanged("Friends");
			}
		}

		private IReadOnlyList<ContactViewModel> strangers;

		public IReadOnlyList<ContactViewModel> Strangers
		{
			get { return this.strangers; }
			private set
			{
				if (this.strangers == value)
					return;

				this.strangers = value;
				this.OnPropertyChanged("Strangers");
			}
		}

		public ContactListViewModel(
			System.Func<Contact, ContactViewModel> contactFactory,
			MessagingContext context,
			MessagingConfig config,
			IChatUI ui = null)
		{
			_collection = new StorageCollection<Contact, ContactViewModel>(context.Storage, context.UserId, contactFactory)
				.WithAllItems(100);

			_context = context;

			// Comparing b to a gives descending order by Time, so index 0 holds the most recent
			// contact.
			this.Contacts = new SortedReadOnlyObservableCollection<ContactViewModel>(
				(a, b) => b.Data.Time.CompareTo(a.Data.Time),
				_collection);

			// The two predicates are complementary, so each contact matches exactly one of Friends
			// and Strangers, and both keep the ordering of Contacts.
			this.Friends = new FilteredObservableCollection<ContactViewModel>(
				this.Contacts,
				(c) => c.Data.IsFavorite);

			this.Strangers = new FilteredObservableCollection<ContactViewModel>(
				this.Contacts,
				(c) => !c.Data.IsFavorite);
		}

		public Task<ContactViewModel> WaitUntilFirstContact()
		{
			if (this.Contacts.Count > 0)
			{
				return Task.FromResult(this.Contacts[0]);
			}

			// If nothing is loaded yet, the method listens on the source collection and completes
			// with the first contact once one appears. The handler unsubscribes itself after
			// succeeding, and TrySetResult tolerates any extra event.
			TaskCompletionSource<ContactViewModel> tcs = new TaskCompletionSource<ContactViewModel>();
			System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = null;
			handler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler((sender, e) =>
			{
				var contact = this.Contacts.FirstOrDefault();

				if (contact != null)
				{
					tcs.TrySetResult(contact);
					_collection.CollectionChanged -= handler;
				}
			});
			_collection.CollectionChanged += handler;

			return tcs.Task;

		}

		public async Task DeleteStrangers()
		{
			if (!await _context.UI.Confirm(String.Empty, StringTable.DeleteAllButFavoriteConfirmation, StringTable.Yes, StringTable.No))
				return;

			var contacts = await _context.Storage.List<Contact>(_context.UserId);
			// A non-favorite contact with LikesMe set is kept even though Strangers lists it.
			// ToArray fixes the set of contacts before any deletion starts.
			foreach(Contact contact in contacts.Where(x => !x.IsFavorite && !x.LikesMe).ToArray())
			{
				await ContactViewModel.Delete(_context.Storage, _context.UserId, contact.ContactId);
			}
		}

		public IEnumerable<Command> GetCommands()
		{
			yield return new Command(DeleteStrangers)
			{
				Name = StringTable.DeleteAllButFavorites,
			};
		}

		[field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the handler to a local avoids calling null if the last subscriber leaves
			// between the check and the call.
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
