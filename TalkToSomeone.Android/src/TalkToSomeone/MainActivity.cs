/*
 * The app's main screen, built on BaseActivity. OnCreate fills the labels, wires Start and Stop to
 * AppState's matcher and binds the contact list through an adapter, using NewContactView to give
 * each row view a tap handler and ViewContact to fill a row with a contact. UpdateView reads
 * AppState again and sets which views show. OnCreate and OnResume call it. The options menu offers
 * feedback and logout.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace TalkToSomeone
{
	/// <summary>
	/// The main screen: a welcome, random matching (start, stop and a progress sign), the list of
	/// conversations with the contacts, a hint while there are none, and a sign while connecting.
	/// Tapping a contact opens the conversation; the options menu sends feedback or logs out.
	/// </summary>
	[Activity(
		Label = "@string/appdisplayname",
		Icon = "@drawable/icon",
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : BaseActivity, IView
	{
		ObservableCollectionAdapter<ContactViewModel> _contactAdapter;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.main);
			EnableBannerAds();

			FindViewById<TextView>(Resource.Id.welcome).Text = StringTable.Welcome;
			FindViewById<TextView>(Resource.Id.empty_hint).Text = StringTable.YourConversationWillAppearHere;
			FindViewById<TextView>(Resource.Id.connection_indicator).Text = StringTable.Connecting;
			FindViewById<Button>(Resource.Id.start_button).Text = StringTable.RandomChat;

			FindViewById<Button>(Resource.Id.start_button).Click += (sender, e) => AppState.Instance.Match.Start();
			FindViewById<View>(Resource.Id.stop_button).Click += (sender, e) => AppState.Instance.Match.Stop();

			// Rows are inflated from the contact layout. NewContactView gives each row view a tap
			// handler, and ViewContact writes a contact's name and last message into it.
			_contactAdapter = new ObservableCollectionAdapter<ContactViewModel>(
				this,
				Resource.Layout.contact,
				AppState.Instance.ContactList.Contacts,
				NewContactView,
				ViewContact,
				null);
			FindViewById<ListView>(Resource.Id.conversation_list).Adapter = _contactAdapter;

			UpdateView(ViewChange.All);
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Redraws from AppState each time the screen comes back on top, since the call in
			// OnCreate covers only the first showing.
			UpdateView(ViewChange.All);
		}

		protected override void OnDestroy()
		{
			// Disposes the adapter made in OnCreate before the base class unsubscribes its
			// Binding.
			_contactAdapter.Dispose();
			base.OnDestroy();
		}

		public void UpdateView(ViewChange change)
		{
			// Start shows exactly when Stop and the progress sign don't. While matching, Start is
			// collapsed and the other two are visible.
			var isMatching = AppState.Instance.Match.IsMatching;
			FindViewById(Resource.Id.start_button).Visibility = isMatching.ToCollapsed();
			FindViewById(Resource.Id.stop_button).Visibility = isMatching.ToVisible();
			FindViewById(Resource.Id.match_progress).Visibility = isMatching.ToVisible();

			FindViewById(Resource.Id.connection_indicator).Visibility = AppState.Instance.AppViewModel.IsConnecting.ToVisible();

			// The empty hint and the list swap the same way. With zero contacts only the hint
			// shows.
			var hasContacts = AppState.Instance.ContactList.Contacts.Count > 0;
			FindViewById(Resource.Id.empty_hint).Visibility = hasContacts.ToCollapsed();
			FindViewById(Resource.Id.conversation_list).Visibility = hasContacts.ToVisible();

			_contactAdapter.Refresh();
		}

		void NewContactView(View view)
		{
			view.Click += (sender, e) =>
			{
				// The contact is read from the row when it is tapped, not when the handler is
				// attached, so a tap opens whatever contact the row holds then. A row with no
				// contact ignores the tap.
				var contact = view.GetDataContext<ContactViewModel>();
				if (contact == null)
				{
					return;
				}
				var intent = new Intent(this, typeof(MessageActivity));
				intent.PutExtra("id", contact.Data.ContactId);
				StartActivity(intent);
			};
		}

		void ViewContact(View view, ContactViewModel contact)
		{
			view.FindViewById<TextView>(Resource.Id.ctitle).Text = contact.Data.Name;
			view.FindViewById<TextView>(Resource.Id.cdetails).Text = contact.Data.LastMessage;
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			// Both commands are built afresh each time the menu is prepared. Feedback starts its
			// screen and completes at once, and logout returns Profile.Logout's task.
			menu.SetCommands(new[]
			{
				new Command(() =>
				{
					StartActivity(typeof(FeedbackActivity));
					return Task.CompletedTask;
				})
				{
					Name = StringTable.SendFeedback,
				},
				new Command(() => Profile.Logout())
				{
					Name = StringTable.Logout,
				},
			});
			return true;
		}
	}
}
