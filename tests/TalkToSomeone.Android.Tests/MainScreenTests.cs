/*
 * Device tests of the main screen: the conversation list following storage, starting and stopping
 * matching against a second user, sending feedback from the menu, and push delivery. Each test
 * begins with FreshUser, drives views through Host and waits with Until. Results are checked in
 * AppState, in the notices shown by Host's NotificationManager, or in what the server kept, read
 * through Kept.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nine.Storage;
using Xunit;
using static TalkToSomeone.DeviceTests.Device;

namespace TalkToSomeone.DeviceTests
{
    [Collection("Device")]
    public class MainScreenTests
    {
        readonly Device _device;

        public MainScreenTests(Device device) => _device = device;

        /// <summary>
        /// Returns the title of the laid-out row whose text equals name, or null. Only rows
        /// currently in the ListView are searched.
        /// </summary>
        static TextView Row(string name) => Host.Invoke(() =>
        {
            var list = (ListView)Host.CurrentActivity.FindViewById(Resource.Id.conversation_list);
            return Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(Resource.Id.ctitle)).FirstOrDefault(t => t.Text == name);
        });

        /// <summary>A contact put in storage shows in the list (the hint goes); tapping it opens the conversation.</summary>
        [Fact]
        public void TheConversationListFollowsStorageAndOpensAContact()
        {
            _device.FreshUser();
            // A new user has no contacts, so the empty hint shows.
            Assert.True(Shown(Resource.Id.empty_hint));
            var state = AppState.Instance;
            state.Storage.Put(new Contact { UserId = state.UserId, ContactId = "c1", Name = "Ann" }).Wait();

            Until(() => Row("Ann") != null && !Shown(Resource.Id.empty_hint) && Shown(Resource.Id.conversation_list));
            // The click goes to the whole row, the title's parent, not to the title itself.
            Host.Invoke(() => ((View)Row("Ann").Parent).PerformClick());
            Assert.Equal("c1", Screen<MessageActivity>().ContactId);
        }

        /// <summary>
        /// Start shows the progress and Stop; Stop ends it. A match adds a Stranger contact, opens
        /// it and posts a notice, which the redirect activity clears when tapped.
        /// </summary>
        [Fact]
        public void MatchingStartsStopsAndAMatchAddsAStranger()
        {
            _device.FreshUser();
            // Nobody else is waiting here, so Start only shows progress until Stop ends it.
            Click(Resource.Id.start_button);
            Until(() => Shown(Resource.Id.stop_button) && Shown(Resource.Id.match_progress) && !Shown(Resource.Id.start_button));
            Click(Resource.Id.stop_button);
            Until(() => Shown(Resource.Id.start_button) && !Shown(Resource.Id.stop_button) && !Shown(Resource.Id.match_progress));

            var other = new Other(_device.Server.Url);
            var profile = AppState.Instance.Profile.Data;
            // The other user waits first. Its Group is the device user's Locale, or Language when
            // Locale is empty. The server pairs only requests of the same Group, so the next Start
            // matches it.
            other.Put("match", new { Count = 2, Group = string.IsNullOrEmpty(profile.Locale) ? profile.Language : profile.Locale });
            Click(Resource.Id.start_button);

            Assert.Equal(other.Id, Screen<MessageActivity>().ContactId);
            Assert.Equal("Stranger 1", AppState.Instance.GetContact(other.Id).Data?.Name);
            // The match notice is looked up by id 902, the same id the push test checks.
            Until(() => Host.NotificationManager.Shown.ContainsKey(902));
            Assert.Contains("Stranger 1", Host.NotificationManager.Shown[902].ContentText);
            Host.TapNotification(902);
            // Tapping goes through NotificationRedirectActivity. The notice must be cleared and
            // that activity gone.
            Until(() => !Host.NotificationManager.Shown.ContainsKey(902) && !Host.Activities.Any(a => a.GetType().Name == "NotificationRedirectActivity"));
        }

        /// <summary>Send is enabled only with text; it sends the feedback and closes.</summary>
        [Fact]
        public void FeedbackFromTheMenuIsSentAndCloses()
        {
            _device.FreshUser();
            Menu(StringTable.SendFeedback);
            var feedback = Screen<FeedbackActivity>();
            var text = (TextView)Find(Resource.Id.texteditor);
            var send = Find(Resource.Id.button);
            // Typing and then clearing checks that Send is disabled again once the text is empty,
            // not only before any typing.
            Host.Invoke(() => text.Text = "x");
            Host.Invoke(() => text.Text = "");
            Assert.False(send.Enabled);
            Host.Invoke(() => text.Text = "nice app");
            Assert.True(send.Enabled);
            Click(Resource.Id.button);

            Screen<MainActivity>();
            Until(() => _device.Kept("feedback").Any(f => (string)f["Content"] == "nice app"));
        }

        /// <summary>The push token reaches the server; a delivered push shows a notice.</summary>
        [Fact]
        public void PushTokenReachesTheServerAndAPushShowsANotice()
        {
            _device.FreshUser();
            // Waits until the push channel the server kept has this device's instance id token as
            // its Url.
            Until(() => (string)(_device.Kept("pushchannel") as JObject)?["Url"] == InstanceIdToken());

            var data = new Bundle();
            data.PutString("title", "Hey");
            data.PutString("subtitle", "a message");
            // The title and subtitle extras must become the notice's title and text.
            Host.DeliverGcmMessage("sender", data);
            Until(() => Host.NotificationManager.Shown.TryGetValue(902, out var n) && n.ContentTitle == "Hey" && n.ContentText == "a message");
        }

        static string InstanceIdToken() =>
            Android.Gms.Iid.InstanceID.GetInstance(Application.Context).GetToken("YOUR_GCM_SENDER_ID", Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope);
    }
}
