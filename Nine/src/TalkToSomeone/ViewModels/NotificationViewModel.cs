/*
 * Gives the notification screen friend requests from storage as a read-only collection sorted
 * newest first, plus the commands that screen offers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Nine.Application;
using Nine.Service.Messaging;
using Nine.Storage;

namespace TalkToSomeone.ViewModels
{
	public class NotificationViewModel : INotifyPropertyChanged
	{
		private readonly MessagingContext _context;

		public MessagingContext Context { get { return _context; } }

		SortedReadOnlyObservableCollection<FriendRequest> friendRequests;
		public SortedReadOnlyObservableCollection<FriendRequest> FriendRequests { 
			get { 
				return friendRequests; 
			} 
			private set {
				if (friendRequests == value)
					return;

				friendRequests = value;
				// This fires only when a different collection instance is assigned, not for
				// changes inside the collection.
				OnPropertyChanged ("FriendRequests");
			}
		}

		public NotificationViewModel (MessagingContext context)
		{
			_context = context;
			// Swapping a and b in the comparer gives descending Time order, so the most recent
			// request comes first.
			FriendRequests = new SortedReadOnlyObservableCollection<FriendRequest> ((a, b) => b.Time.CompareTo (a.Time), 
				new StorageCollection<FriendRequest> (context.Storage, null).WithAllItems (100));
		}

		public async Task DismissAll ()
		{
		}

		public IEnumerable<Command> GetCommands ()
		{
			// Yields a single command bound to DismissAll, with a display label.
			yield return new Command (DismissAll) { Name = "Dismiss All" };
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged (string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler (this, new PropertyChangedEventArgs (propertyName));
		}
	}
}
