/*
 * Device tests of the conversation screen (MessageActivity). Each test gets a fresh user, stores a
 * contact and opens it through Open, then acts on views on the UI thread through Host.Invoke and
 * waits with Until for the result. Results are read from AppState's message list for the contact,
 * from the Other user on the same server, or from the clipboard and the image viewer.
 * ScrollingBackLoadsOlderMessages breaks the app's SQLite message table for a while to show that a
 * failed page load changes nothing and that a later scroll still loads.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.Data.Sqlite;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;
using SkiaSharp;
using Xunit;
using static TalkToSomeone.DeviceTests.Device;

namespace TalkToSomeone.DeviceTests
{
    /// <summary>
    /// Tests in the "Device" xUnit collection share the one Device fixture passed to the
    /// constructor and never run in parallel with each other.
    /// </summary>
    [Collection("Device")]
    public class ConversationTests
    {
        readonly Device _device;

        public ConversationTests(Device device) => _device = device;

        /// <summary>A fresh device user with a contact (another user, or only a name) opened on screen.</summary>
        MessageActivity Open(string contactId, Action<AppState> before = null)
        {
            _device.FreshUser();
            var state = AppState.Instance;
            // before runs after FreshUser but before the contact is stored and shown, so anything
            // it stores (the seeded messages in ScrollingBackLoadsOlderMessages) is already there
            // when the screen first loads.
            before?.Invoke(state);
            // Wait blocks until the contact is stored, so ShowContact never opens a contact that
            // is not there yet.
            state.Storage.Put(new Contact { UserId = state.UserId, ContactId = contactId, Name = "Bob" }).Wait();
            state.App.ShowContact(contactId);
            var screen = Screen<MessageActivity>();
            // Checks that the screen on top belongs to this contact and is not one left over from
            // an earlier test.
            Assert.Equal(contactId, screen.ContactId);
            return screen;
        }

        /// <summary>
        /// Tests assert on this view model's Messages rather than on rows, because a ListView has
        /// children only for the rows currently laid out.
        /// </summary>
        static MessageListViewModel Conversation(string contactId) => AppState.Instance.GetMessageList(contactId);

        /// <summary>
        /// Views may only be read on the UI thread, and the result holds only the rows laid out
        /// now.
        /// </summary>
        static View[] Rows() => Host.Invoke(() =>
        {
            var list = (ListView)Host.CurrentActivity.FindViewById(Resource.Id.list);
            return Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).ToArray();
        });

        /// <summary>
        /// MotionEvent.Obtain(downTime 0, eventTime time, action, x, y 0, metaState 0). A Down at x
        /// 400 and time 0 followed by an Up at x 0 and time 50 is a 400 pixel move to the left in
        /// 50 ms.
        /// </summary>
        static void Touch(View view, MotionEventActions action, long time = 0, float x = 0) =>
            Host.Invoke(() => view.DispatchTouchEvent(MotionEvent.Obtain(0, time, action, x, 0, 0)));

        /// <summary>Enter sends the text (and clears the box); it reaches the other user. Its row's context menu copies it.</summary>
        [Fact]
        public void EnterSendsTextAndTheContextMenuCopiesIt()
        {
            var other = new Other(_device.Server.Url);
            Open(other.Id);
            var input = (EditText)Find(Resource.Id.input);
            // Handing ImeAction.Done to the box has the same effect as pressing Enter on the
            // keyboard.
            Host.Invoke(() => { input.Text = "hello"; input.OnEditorAction(ImeAction.Done); });

            // The box is cleared at once, inside the send call, so this is checked without
            // waiting.
            Assert.Equal("", input.Text);
            Until(() => Conversation(other.Id).Messages.Any(m => m.Data.Text == "hello" && m.Data.IsSent));
            // The text must show up in what the other user is asked for, so the send reached the
            // server and not only the local list.
            Assert.Contains("hello", other.Call("notificationfrom"));

            // A long click on the newest row's bubble opens its context menu, and Pick chooses
            // Copy from it.
            Host.Invoke(() => Rows().Last().FindViewById(Resource.Id.bubble).PerformLongClick());
            Pick(StringTable.Copy);
            Assert.Equal("hello", Host.Clipboard.Text);
        }

        /// <summary>
        /// The photo button sends the image picked in the gallery; tapping one opens the viewer,
        /// where a fling goes to the next and back to the previous image.
        /// </summary>
        [Fact]
        public void PickedImagesAreSentAndTheViewerFlingsBetweenThem()
        {
            var other = new Other(_device.Server.Url);
            Open(other.Id);
            // Two rounds. Waiting for a count equal to i makes each round wait for its own image
            // to be sent.
            for (var i = 1; i <= 2; i++)
            {
                Click(Resource.Id.photo);
                // The photo button starts an outside request to the gallery. It is answered below,
                // so exactly one must be pending.
                Until(() => Host.ExternalRequests.Count == 1);
                var file = Path.Combine(Host.DataDirectory, "photo.png");
                // Writes a blank 8x8 PNG. The file has the same name in both rounds, so the second
                // round overwrites it.
                using (var bitmap = new SKBitmap(8, 8))
                using (var png = File.Create(file))
                    SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).SaveTo(png);
                // Answering Ok with an intent whose data is the file's URI acts as the gallery
                // returning a picked image.
                Host.ExternalRequests[0].Answer(Result.Ok, new Android.Content.Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file))));
                Until(() => Conversation(other.Id).Messages.Count(m => m.Data.ImageId != null && m.Data.IsSent) == i);
            }

            Screen<MessageActivity>();
            Host.Invoke(() => Rows().Last().FindViewById(Resource.Id.bubble).PerformClick());
            var viewer = Screen<ImageViewerActivity>();
            Assert.Equal(0, ImageViewerActivity.SelectedImage);
            var photo = Host.Invoke(() => viewer.FindViewById<ImageSwitcher>(Resource.Id.view_switcher).CurrentView);
            // A left fling moves the viewer to index 1, and the reverse fling below moves it back
            // to 0.
            Touch(photo, MotionEventActions.Down, 0, 400);
            Touch(photo, MotionEventActions.Up, 50, 0);
            Assert.Equal(1, ImageViewerActivity.SelectedImage);
            // CurrentView is read again, because an ImageSwitcher shows its other child after each
            // switch.
            photo = Host.Invoke(() => viewer.FindViewById<ImageSwitcher>(Resource.Id.view_switcher).CurrentView);
            Touch(photo, MotionEventActions.Down, 0, 0);
            Touch(photo, MotionEventActions.Up, 50, 400);
            Assert.Equal(0, ImageViewerActivity.SelectedImage);
        }

        /// <summary>Holding the record area records from the microphone; letting go sends the audio.</summary>
        [Fact]
        public void HoldingTheRecordAreaSendsAudio()
        {
            var other = new Other(_device.Server.Url);
            Open(other.Id);
            // The keyboard button swaps the text box for the record area.
            Click(Resource.Id.keyboard);
            Until(() => Shown(Resource.Id.recordingWatermark));
            var microphone = new MemoryStream(new byte[32000]); // one second of silence
            Host.Microphone = microphone;
            var area = Find(Resource.Id.recordingWatermark);
            Touch(area, MotionEventActions.Down);
            // 16000 is half of the 32000 bytes, so at least half a second has been read before
            // letting go.
            Until(() => Shown(Resource.Id.recording) && microphone.Position >= 16000); // too short a recording is dropped
            Touch(area, MotionEventActions.Up);
            Until(() => Conversation(other.Id).Messages.Any(m => m.Data.AudioId != null && m.Data.IsSent));
        }

        /// <summary>A friend request shows the bar; accept makes a friend, ignore drops the request.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheFriendRequestBarAcceptsOrIgnores(bool accept)
        {
            var other = new Other(_device.Server.Url);
            var screen = Open(other.Id);
            // The other user stores the device user as a favorite contact. This is the friend
            // request that brings up the bar.
            other.Put("contact", new { ContactId = AppState.Instance.UserId, IsFavorite = true, Time = DateTime.UtcNow });
            // ActionBarView is non-null while the bar shows. It must be null again once it has
            // been answered.
            Until(() => screen.ActionBarView != null);
            Host.Invoke(() => screen.ActionBarView.FindViewById(accept ? Resource.Id.accept : Resource.Id.ignore).PerformClick());
            if (accept) // a new friend is named first
            {
                Until(() => Host.Dialogs.Count == 1);
                Host.Invoke(() => ((AlertDialog)Host.Dialogs[0]).GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick());
            }

            Until(() => screen.ActionBarView == null);
            var contact = AppState.Instance.GetContact(other.Id).Data;
            // Checked as one pair: accept gives (true, false) and ignore gives (false, true).
            Assert.Equal((accept, !accept), (contact.IsFavorite, contact.FriendRequestIgnored));
        }

        /// <summary>The options menu renames the contact through the nickname dialog.</summary>
        [Fact]
        public void TheOptionsMenuSetsANickname()
        {
            // A random id belonging to no user, so the contact is only a name.
            var screen = Open("c-" + Guid.NewGuid().ToString("N"));
            Menu(StringTable.SetNickName);
            Until(() => Host.Dialogs.Count == 1);
            var dialog = (AlertDialog)Host.Dialogs[0];
            Host.Invoke(() =>
            {
                ((EditText)dialog.View).Text = "Bobby";
                dialog.GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
            });
            Until(() => screen.Title == "Bobby");
        }

        /// <summary>Scrolling back to the top loads older messages, again after a load has failed.</summary>
        [Fact]
        public void ScrollingBackLoadsOlderMessages()
        {
            // The messages are one second apart, starting an hour ago, so m0 is the oldest and m39
            // the newest.
            var time = DateTime.UtcNow.AddHours(-1);
            var screen = Open("c2", state =>
            {
                for (var i = 0; i < 40; i++)
                    state.Storage.Put(new Message { UserId = state.UserId, From = "c2", To = "c2", Id = "m" + i, Text = "t" + i, Time = time.AddSeconds(i), Status = MessageStatus.Sent }).Wait();
            });
            Until(() => Conversation("c2").Messages.Count > 0);
            var shown = Conversation("c2").Messages.Count;
            // Fewer than 40 shown means only a first page loaded, so older messages are left to
            // load.
            Assert.True(shown < 40);

            var list = (ListView)screen.FindViewById(Resource.Id.list);
            var failed = false;
            // Sets failed when an exception reported to the handler has LoadMoreItemsAsync, the
            // older-page load, in its stack trace.
            Func<Exception, bool> seen = e => { failed |= e.StackTrace?.Contains("LoadMoreItemsAsync") == true; return false; };
            // Opens the app's message database file directly, at FilesDir/db/Message.
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(Application.Context.FilesDir.AbsolutePath, "db", "Message")))
            {
                db.Open();
                Sql(db, "ALTER TABLE Items RENAME TO Away"); // the messages cannot be read for a while
                ExceptionHandler.Filter += seen;
                // Scrolls to the top on each try, which starts a load, until one has failed.
                Until(() => Host.Invoke(() => { list.SetSelection(0); return failed; }));
                // The filter is removed before the table is restored, so it only sees failures
                // from the broken period.
                ExceptionHandler.Filter -= seen;
                Sql(db, "ALTER TABLE Away RENAME TO Items");
            }
            // The failed load added nothing to the list.
            Assert.Equal(shown, Conversation("c2").Messages.Count);

            // With the table back, scrolling to the top must now load more, so a failure does not
            // stop later loads.
            Until(() => Host.Invoke(() => { list.SetSelection(0); return Conversation("c2").Messages.Count > shown; }));
        }

        /// <summary>
        /// Runs a statement that returns no rows.
        /// </summary>
        static void Sql(SqliteConnection db, string sql)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
