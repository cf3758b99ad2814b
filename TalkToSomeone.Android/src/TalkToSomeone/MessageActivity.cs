/*
 * Shows one conversation with a contact: a scrolling list of message bubbles, a text box, a
 * hold-to-record audio control, a photo button and, when the contact has a friend request, an
 * accept or ignore bar. OnCreate reads the contact id from the intent, gets the conversation view
 * model from AppState, builds the list adapter and registers one _bind delegate that rewrites the
 * title, input and placeholder state. UpdateView reruns that delegate and refreshes the rows.
 * ViewMessage fills each row, and DestroyMessage frees the row's image from the small bitmap
 * cache. Scrolling near the top loads older messages ten at a time.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Locations;
using Nine.Application;
using Nine.Service.Messaging;
using Nine.Service;

namespace TalkToSomeone
{
	using static Android.Views.UIExtensions;

	[Activity(
		Label = "@string/appdisplayname", 
		Icon = "@drawable/icon",
		ScreenOrientation = ScreenOrientation.Portrait
	)]
	public class MessageActivity : BaseActivity, IView
	{
        /// <summary>
        /// Set from the "id" intent extra in OnCreate and never changed afterwards.
        /// </summary>
        string _contactId;
		/// <summary>
		/// True while at least five rows lie below the last visible one; recomputed on every scroll
		/// event.
		/// </summary>
		bool _isViewingHistory;
		bool _paused;
		MessageListViewModel _conversation;
		ListView _messageList;
		ObservableCollectionAdapter<MessageViewModel> _messageAdapter;
		/// <summary>
		/// The closure passed to Binding.On. It is kept so UpdateView can run it again, and it
		/// stays null until OnCreate has assigned it.
		/// </summary>
		Action _bind;

		// The view models report changes through IView, not PropertyChanged: bind again and
		// show the rows again (a download or a send has moved on).
		public void UpdateView(ViewChange change)
		{
			_bind?.Invoke();
			_messageAdapter?.Refresh();
		}
        
		public string ContactId
		{
			get { return _contactId; }
		}

		public bool IsViewingHistory
		{
			get { return _isViewingHistory; }
		}

		public bool IsPaused
		{
			get { return _paused; }
		}

		public void ScrollToBottom()
		{
			// AlwaysScroll keeps the list following new rows. int.MaxValue asks for a position
			// past every row, so the list scrolls toward its end.
			_messageList.TranscriptMode = TranscriptMode.AlwaysScroll;
			_messageList.SmoothScrollToPosition(int.MaxValue);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);
			ActionBar.SetDisplayHomeAsUpEnabled(true);
			SetContentView(Resource.Layout.MessageLayout);
			EnableBannerAds();
			EnableSplashAds();

			// Handlers are wired before _conversation is set. They read the field only when fired,
			// after OnCreate has assigned it.
			SetupEvents();

            // Throws if the activity is started without extras.
            _contactId = Intent.Extras.GetString("id");
            _conversation = AppState.Instance.GetMessageList(_contactId);

			SetupMessageList();

            // The assignment inside the argument list stores the same closure in _bind that
            // Binding.On receives.
            Binding.On(
                Profile,
                _conversation,
                _conversation.Contact,
                _bind = () =>
                {
                    // A non-null action status replaces the contact name in the title.
                    Title = _conversation.ActionStatus ?? _conversation.Name;

                    var input = FindViewById<EditText>(Resource.Id.input);
                    input.Hint = _conversation.IsDeleted ? _conversation.Name + " " + TalkToSomeone.Resources.StringTable.DeletedHint : TalkToSomeone.Resources.StringTable.TypeWatermark;
                    input.Visibility = _conversation.IsInAudioMode.ToCollapsed();
                    input.Enabled = !_conversation.IsDeleted;
                    input.SetHintTextColor(new Color(_conversation.IsDeleted ? -1442840576 : -1426063361));

                    FindViewById(Resource.Id.recordingWatermark).SetBackgroundResource(GetBackgroundResource());
                    // A deleted contact never shows the recording state, even if IsRecording is
                    // still set.
                    var isRecording = !_conversation.IsDeleted && _conversation.IsRecording;
                    var hold = FindViewById<TextView>(Resource.Id.holdToTalk);
                    hold.Text = TalkToSomeone.Resources.StringTable.HoldToTalk;
                    hold.Visibility = isRecording.ToCollapsed();
                    var recording = FindViewById<TextView>(Resource.Id.recording);
                    recording.Text = TalkToSomeone.Resources.StringTable.Recording;
                    recording.Visibility = isRecording.ToVisible();

                    // A chained assignment gives the record button and the recording watermark one
                    // visibility: shown only in audio mode for a contact that is not deleted. The
                    // keyboard button shows in the other mode.
                    FindViewById(Resource.Id.record).Visibility =
                    FindViewById(Resource.Id.recordingWatermark).Visibility = (!_conversation.IsDeleted && _conversation.IsInAudioMode).ToVisible();
                    FindViewById(Resource.Id.keyboard).Visibility = (!_conversation.IsDeleted && !_conversation.IsInAudioMode).ToVisible();

                    FindViewById(Resource.Id.photo).Visibility = _conversation.IsDeleted.ToCollapsed();

                    // With no friend request, a null layout id is passed. The username line is
                    // written only when ReplaceActionBarWith returns true.
                    var friendRequest = _conversation.Contact.HasFriendRequest ? Resource.Layout.MessageActionBarLayout : (int?)null;
                    if (ReplaceActionBarWith(friendRequest, SetupFriendRequest))
                    {
                        ActionBarView.FindViewById<TextView>(Resource.Id.username).Text = _conversation.Name + " " + TalkToSomeone.Resources.StringTable.WantsToBeYourFriend;
                    }

                    // With no messages, the placeholder tips are filled in and shown instead of
                    // the list.
                    var hasMessages = _conversation.Messages.Any();
                    if (!hasMessages)
                    {
                        FindViewById<TextView>(Resource.Id.placeholder_tip1).Text = string.Format(TalkToSomeone.Resources.StringTable.SayHiTo, _conversation.Name);
                        FindViewById<TextView>(Resource.Id.placeholder_tip2).Text = TalkToSomeone.Resources.StringTable.YourConversationWillAppearHere;
                    }
                    FindViewById(Resource.Id.placeholder).Visibility = hasMessages.ToCollapsed();
                    FindViewById<ListView>(Resource.Id.list).Visibility = hasMessages.ToVisible();
                });

            ExceptionHandler.Try(() => _conversation.Contact.MarkMessagesAsRead());
		}

		void SetupFriendRequest(View view)
		{
			view.FindViewById<ImageButton>(Resource.Id.accept).Click += (sender, e) => 
			{
				ExceptionHandler.Try(async () => await _conversation.Contact.SetFavorite(true));
			};

			view.FindViewById<ImageButton>(Resource.Id.ignore).Click += (sender, e) => 
			{
				ExceptionHandler.Try(async () => await _conversation.Contact.IgnoreFriendRequest());
			};
		}

		protected override void OnPause()
		{
			base.OnPause();
			// Set after base.OnPause and cleared after base.OnResume; IsPaused reads this flag.
			_paused = true;
		}

		protected override void OnResume()
		{
			// Messages that came in while the activity was paused are marked read when it returns,
			// and the rows are redrawn.
			ExceptionHandler.Try(() => _conversation.Contact.MarkMessagesAsRead());
			base.OnResume();
			_paused = false;
			_messageAdapter.Refresh();
		}

		void SetupMessageList()
		{
			_messageAdapter = new ObservableCollectionAdapter<MessageViewModel>(
				this,
				Resource.Layout.message_item_layout,
				_conversation.Messages,
				NewMessageView,
				ViewMessage,
				DestroyMessage
			);

			_messageList = FindViewById<ListView>(Resource.Id.list);
			_messageList.TranscriptMode = TranscriptMode.Normal;
			_messageList.Adapter = _messageAdapter;
			// Captured by the scroll closure; counts loads in flight, and a new load starts only
			// while it is zero or less.
			var loading = 0;
			var visibleThreshold = 5;
            _messageList.Scroll += (sender, e) =>
            {
                // Example: with 100 rows, first visible row 80 and 10 visible, 10 rows remain
                // below, so the flag is true. With first visible row 88, only 2 remain and it is
                // false.
                _isViewingHistory = e.TotalItemCount - (e.FirstVisibleItem + e.VisibleItemCount) >= visibleThreshold;

                // A load starts when one of the first five rows is visible, more items exist and
                // no load is running.
                if (loading <= 0 && _conversation.MessagesLoader.HasMoreItems && e.FirstVisibleItem < visibleThreshold)
                {
                    loading++;
                    ExceptionHandler.Try(async () =>
                    {
                        try
                        {
                            // When the returned index is above zero, SetSelection moves the list
                            // to that row; otherwise the position is left alone.
                            var index = await _conversation.MessagesLoader.LoadMoreItemsAsync(10);
                            if (index > 0)
                            {
                                _messageList.SetSelection(index);
                            }
                        }
                        finally
                        {
                            // The finally block lowers the counter even if the load throws, so
                            // later scrolling can start another load.
                            loading--;
                        }
                    });
                }

            };

            // This lets a long press on a row reach OnCreateContextMenu, with the list passed as
            // v.
            RegisterForContextMenu(_messageList);
		}

		/// <summary>
		/// The deleted state takes priority. The recording background needs both audio mode and an
		/// active recording.
		/// </summary>
		int GetBackgroundResource()
		{
			if (_conversation.IsDeleted)
			{
				return Resource.Drawable.input_bg_deleted;
			}

			return _conversation.IsInAudioMode && _conversation.IsRecording ? Resource.Drawable.input_bg3 : Resource.Drawable.input_bg;
		}

		void SetupEvents()
		{
			FindViewById<View>(Resource.Id.photo).Click += 
				(sender, e) => ExceptionHandler.Try(() => _conversation.SendImage(ImageLocation.All));

			// The record button sets IsInAudioMode to false; the keyboard button below sets it to
			// true and hides the soft keyboard.
			FindViewById<View>(Resource.Id.record).Click += 
				(sender, e) => ExceptionHandler.TryAction(() => _conversation.IsInAudioMode = false);

			FindViewById<View>(Resource.Id.keyboard).Click += 
				(sender, e) => 
				{
					ExceptionHandler.TryAction(() =>
					{
						_conversation.IsInAudioMode = true;
						HideKeyboard();
					});
				};

			var inputBox = FindViewById<EditText>(Resource.Id.input);
			inputBox.TextChanged += (sender, e) => 
				{
					ExceptionHandler.TryAction(() =>
					{
						string s = inputBox.Text;
						// A newline at the end sends the whole text, newline included, and clears
						// the box; any other change is saved as a draft. Clearing the box raises
						// TextChanged again, which saves an empty draft.
						if (s != null && (s.EndsWith("\n") || s.EndsWith("\r")))
						{
							_conversation.Send(s);
							inputBox.Text = "";
						}
						else
						{
							_conversation.Draft(s);
						}
					});
				};

			inputBox.EditorAction += (sender, e) =>
				{
					ExceptionHandler.TryAction(() =>
					{
						// A null Event comes from the soft keyboard's action button; a hardware
						// Enter key also sends.
						if (e.Event == null || e.Event.KeyCode == Keycode.Enter)
						{
							_conversation.Send(inputBox.Text);
							inputBox.Text = "";
						}
					});
				};

			FindViewById<View>(Resource.Id.recordingWatermark).Touch += (sender, e) =>
				{
					ExceptionHandler.TryAction(() =>
					{
						// Press starts recording. On release, EndAudio gets true unless the finger
						// is lifted more than 20 pixels above the watermark's top edge, since GetY
						// is relative to the touched view. Cancel always passes false.
						if (e.Event.Action == MotionEventActions.Down && !_conversation.IsRecording)
						{
							_conversation.BeginAudio();
						}
						else if (e.Event.Action == MotionEventActions.Up && _conversation.IsRecording)
						{
							_conversation.EndAudio(e.Event.GetY() > -20);
						}
						else if (e.Event.Action == MotionEventActions.Cancel)
						{
							_conversation.EndAudio(false);
						}
						// Claiming the touch keeps the rest of the gesture, including Up, coming
						// to this view.
						e.Handled = true;
					});
				};
		}

		public override void OnBackPressed()
		{
			// Back brings MainActivity to the front, starting it if needed, without animation, and
			// then finishes this screen.
			var intent = new Intent(this, typeof(MainActivity));
			intent.SetFlags(ActivityFlags.ReorderToFront | ActivityFlags.NoAnimation);
			StartActivity(intent);
			base.OnBackPressed();
		}

		void HideKeyboard()
		{
			var messageBox = FindViewById<EditText>(Resource.Id.input);
			((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(messageBox.WindowToken, 0);
		}

		void NewMessageView(View view)
		{
			var bubble = view.FindViewById<View>(Resource.Id.bubble);
			// The row's current item is read from the view's data context at click time, so it
			// always matches what ViewMessage last bound.
			bubble.Click += (sender, e) => ExceptionHandler.Try(() => view.GetDataContext<MessageViewModel>().Tap());
			bubble.LongClick += (sender, e) => OpenContextMenu(view);
		}

		void ViewMessage(View view, MessageViewModel item)
		{
			// Show is called every time the row is bound, not only the first time.
			item.Show();

			var textColor = item.SendFromMe ? Android.Graphics.Color.White : new Android.Graphics.Color(130, 130, 130);

			view.FindViewById(Resource.Id.loading).Visibility = item.IsSending.ToVisible();

			var text = view.FindViewById<TextView>(Resource.Id.text);
			text.Text = item.Data.Text;
			text.Visibility = item.Data.Text.ToVisible();
			text.SetTextColor(textColor);

			var translatedText = view.FindViewById<TextView>(Resource.Id.translatedText);
			var divider = view.FindViewById<View>(Resource.Id.divider);
			// The translation and its divider are shown whenever translated text exists. Their
			// text and colour are set only when ShowTranslatedTextUI is true.
			translatedText.Visibility = divider.Visibility = item.Data.TranslatedText.ToVisible();
			if (item.ShowTranslatedTextUI)
			{
				translatedText.Text = item.Data.TranslatedText;
				translatedText.SetTextColor(textColor);
				divider.SetBackgroundColor(textColor);
			}

			var image = view.FindViewById<ImageView>(Resource.Id.image);
			image.Visibility = item.Image.Uri.ToVisible();
			// Rows use the small bitmap cache, and DestroyMessage also passes true so the release
			// reaches the same cache.
			image.SetSource(item.Image.Uri, true);

			view.FindViewById(Resource.Id.audio).Visibility = item.Audio.Uri.ToVisible();
			if (item.ShowAudioUI)
			{
				var audioTime = view.FindViewById<TextView>(Resource.Id.audio_time);
				audioTime.SetTextColor(textColor);
				audioTime.Text = "  " + item.AudioDuration;
				var playIcon = view.FindViewById<ImageView>(Resource.Id.audio_play_icon);
				playIcon.SetColorFilter(textColor);
				var stopIcon = view.FindViewById<ImageView>(Resource.Id.audio_stop_icon);
				stopIcon.SetColorFilter(textColor);
				stopIcon.Visibility = item.IsPlaying.ToVisible();
				playIcon.Visibility = item.IsPlaying.ToCollapsed();
			}

			var download = view.FindViewById(Resource.Id.download);
			download.Visibility = item.IsDownloading ? ViewStates.Visible : ViewStates.Gone;

			var timeAgo = view.FindViewById<TextView>(Resource.Id.timeAgo);
			timeAgo.Visibility = item.ShowTime ? ViewStates.Visible : ViewStates.Gone;
			timeAgo.Text = item.TimeAgo;

			var resend = view.FindViewById<TextView>(Resource.Id.resend);
			resend.Text = TalkToSomeone.Resources.StringTable.Resend;
			// The link is white on sent bubbles and light_blue on received ones; reload below
			// follows the same rule.
			resend.SetTextColor(item.SendFromMe ? Android.Graphics.Color.White : Resources.GetColor(Resource.Color.light_blue));
			resend.Visibility = item.IsSendFailed.ToVisible();

			var reload = view.FindViewById<TextView>(Resource.Id.reload);
			reload.Text = TalkToSomeone.Resources.StringTable.Reload;
			reload.SetTextColor(item.SendFromMe ? Android.Graphics.Color.White : Resources.GetColor(Resource.Color.light_blue));
			reload.Visibility = item.IsDownloadFailed.ToVisible();

			view.FindViewById(Resource.Id.bubble).SetBackgroundResource(item.SendFromMe ? Resource.Drawable.bubble_send : Resource.Drawable.bubble_receive);
			view.FindViewById<LinearLayout>(Resource.Id.row).SetGravity(item.SendFromMe ? GravityFlags.Right : GravityFlags.Left);
		}

		/// <summary>
		/// Setting the source to null releases this row's cached bitmap; views without an image are
		/// skipped.
		/// </summary>
		void DestroyMessage(View view)
		{
			var image = view.FindViewById<ImageView>(Resource.Id.image);
			if (image == null)
			{
				return;
			}
            
			image.SetSource(null, true);
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			// Combines the contact's commands, requested with false, and the conversation's own
			// commands.
			menu.SetCommands(_conversation.Contact.GetCommands(false).Concat(_conversation.GetCommands()));
			return true;
		}

		public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
			if (v.Id == Resource.Id.list)
			{
				// Only the list builds a context menu. The long-pressed row's message supplies the
				// commands through its data context.
				var info = menuInfo as AdapterView.AdapterContextMenuInfo;
				if (info == null || info.TargetView == null)
				{
					return;
				}
				menu.SetCommands(info.TargetView.GetDataContext<MessageViewModel>().GetCommands());
			}
		}
	}
}
