/*
 * Keeps a live list of the current user's contacts as view models, newest first. It is backed by a
 * storage collection that pages through every stored Contact, and it refreshes the view whenever
 * that collection changes. DeleteStrangers asks for confirmation, then removes every contact that
 * is neither a favourite nor likes the user.
 */
using System;
using System.Threading.Tasks;
using Nine.Storage.Compatibility;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Nine.Storage;
using Nine.Service;

namespace TalkToSomeone
{
    public class ContactListViewModel
    {
        private readonly AppState _context;
        public IReadOnlyList<ContactViewModel> Contacts { get; }
        private readonly StorageCollection<Contact, ContactViewModel> _collection;

        public ContactListViewModel(AppState context)
        {
            _collection = new StorageCollection<Contact, ContactViewModel>(context.Storage, context.UserId,
                (m, vm) =>
                {
                    // Keeps the existing view model when the item is the very same Contact object;
                    // otherwise the old one is disposed if it is disposable, and a new one
                    // replaces it.
                    if (vm != null && m == vm.Data)
                        return vm;
                    (vm as IDisposable)?.Dispose();
                    return new ContactViewModel(m, context);
                })
                .WithAllItems(page: 100);
            _collection.ReplaceOnEquals = context.Config.ReplaceCollectionOnEquals;
            _context = context;

            // The comparer is reversed (b against a), so a later Time sorts first.
            Contacts = new SortedReadOnlyObservableCollection<ContactViewModel>((a, b) => b.Data.Time.CompareTo(a.Data.Time), _collection);
            
            _collection.CollectionChanged += (sender, e) =>
            {
                context.View.UpdateView(ViewChange.Collection);
            };
        }

        public Task DeleteStrangers()
        {
            return ExceptionHandler.Try(StringTable.OperationFailed, async () =>
            {
                var result = await _context.UI.Confirm("", StringTable.DeleteAllButFavoriteConfirmation, StringTable.Yes, StringTable.No);
                if (!result)
                    return;

                // Reads from storage rather than from the in-memory list, and ToArray takes a
                // snapshot of the filtered set before the contacts are deleted one at a time.
                // Failures are reported through ExceptionHandler with the OperationFailed text.
                var contactModels = await _context.Storage.List<Contact>(_context.UserId);
                foreach (var contact in contactModels.Where(x => !x.IsFavorite && !x.LikesMe).ToArray())
                {
                    await ContactViewModel.Delete(_context.Storage, _context.UserId, contact.ContactId);
                }
            });
        }
    }
}
