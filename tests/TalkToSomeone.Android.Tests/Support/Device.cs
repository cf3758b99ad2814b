using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nine.Formatting;
using Nine.Service.Messaging;
using Nine.Storage;
using Nine.Storage.Compatibility;
using TalkToSomeone.Tests;
using Xunit;

using static TalkToSomeone.Tests.OldRecords;
namespace TalkToSomeone.DeviceTests
{
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection : ICollectionFixture<Device> { }

    /// <summary>
    /// The one device of this process, first launched on a fresh data folder that holds an old
    /// "Data" folder (an older install whose guest the server no longer knows), and the server
    /// stand-in the app talks to. What the first launch left is kept for the tests.
    /// </summary>
    public sealed class Device : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        public readonly ServerFixture Server = new ServerFixture();
        public readonly string OldUser = "old" + Guid.NewGuid().ToString("N");

        // What the first launch left once it showed the login screen.
        public readonly bool DataFolderLeft;
        public readonly string FirstAccount;
        public readonly Message[] MigratedMessages;
        public readonly Credential MigratedCredential;

        public Device()
        {
            Environment.SetEnvironmentVariable("TALKTOSOMEONE_URL", Server.Url);
            Host.DataDirectory = Path.Combine(Path.GetTempPath(), "tts-android-" + Guid.NewGuid().ToString("N"));
            Host.AppAssembly = typeof(AppActivity).Assembly;
            ResourceIdManager.ResourceClass = typeof(Resource);
            Host.Start();

            // The old install's data, written as it was: through the app's FileStorage, encrypted
            // with the device id.
            var deviceId = Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
            var files = new FileStorage();
            var protecter = new DataProtecter(deviceId);
            var token = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(OldUser + ":pw"));
            var time = new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            new DirectoryStorage<Credential>(files, "Data", protecter) { IsProtected = true }.Put(new Credential { Schema = "Guest", Token = token }).Wait();
            foreach (var m in new[] { new MessageData { From = OldUser, To = "u2", Id = "m1", Text = "hi", Time = time }, new MessageData { From = "u2", To = OldUser, Id = "m2", Text = "yo", Time = time.AddMinutes(1) } })
                new DirectoryStorage<MessageData>(files, "Data", protecter) { IsProtected = true }.Put(m).Wait();

            Host.Launch();
            Assert.True(Host.WaitUntil(() => Host.CurrentActivity is LoginActivity && AppState.Instance != null, Timeout));
            FirstAccount = AppState.Instance.UserId;
            DataFolderLeft = Directory.Exists(Path.Combine(Application.Context.FilesDir.AbsolutePath, "Data"));
            var db = Path.Combine(Application.Context.FilesDir.AbsolutePath, "db");
            MigratedMessages = Sqlite<Message>(db).Range(null, null).Result.OrderBy(m => m.Time).ToArray();
            MigratedCredential = Sqlite<Credential>(db).Get("Default").Result;
        }

        static SqliteStorage<T> Sqlite<T>(string db) where T : class, IKeyed, new() =>
            new SqliteStorage<T>(Path.Combine(db, typeof(T).Name), ClientStorageProvider.SqlitePlatform, new JsonFormatter());

        public void Dispose() => Server.Dispose();

        // ---- driving the screens ------------------------------------------------------------------

        public static T Screen<T>() where T : Activity
        {
            Assert.True(Host.WaitUntil(() => Host.CurrentActivity is T, Timeout), "expected " + typeof(T).Name + ", on " + Host.CurrentActivity?.GetType().Name);
            return (T)Host.CurrentActivity;
        }

        public static void Until(Func<bool> condition, string what = null) => Assert.True(Host.WaitUntil(condition, Timeout), what);

        public static View Find(int id) => Host.Invoke(() => Host.CurrentActivity.FindViewById(id));

        public static void Click(int id) => Host.Invoke(() => Host.CurrentActivity.FindViewById(id).PerformClick());

        public static bool Shown(int id) => Host.Invoke(() => Host.CurrentActivity.FindViewById(id)?.Visibility == ViewStates.Visible);

        /// <summary>Opens the screen's options menu and picks the item with that title.</summary>
        public static void Menu(string title)
        {
            Host.Invoke(() => Host.CurrentActivity.OpenOptionsMenu());
            Pick(title);
        }

        public static void Pick(string title) => Host.Invoke(() =>
        {
            var menu = Host.Menu;
            var item = Enumerable.Range(0, menu.Size()).Select(menu.GetItem).First(i => i.Title == title);
            menu.PerformIdentifierAction(item.ItemId, MenuPerformFlags.None);
        });

        /// <summary>The main screen, signed in (as a new guest when on the login screen).</summary>
        public MainActivity SignedIn()
        {
            Until(() => Host.CurrentActivity is LoginActivity || Host.CurrentActivity is MainActivity
                || Host.CurrentActivity is BaseActivity && Host.Invoke(() => { Host.CurrentActivity.OnBackPressed(); return false; }));
            if (Host.CurrentActivity is LoginActivity)
                Click(Resource.Id.loginAnonymous);
            var main = Screen<MainActivity>();
            Until(() => AppState.Instance.Account != null && Host.CurrentActivity == main);
            return main;
        }

        /// <summary>The login screen, after logging out if signed in.</summary>
        public LoginActivity LoggedOut()
        {
            if (!(Host.CurrentActivity is LoginActivity))
            {
                SignedIn();
                Logout();
            }
            return Screen<LoginActivity>();
        }

        /// <summary>Logout from the menu; a guest confirms it.</summary>
        public static void Logout()
        {
            Menu(StringTable.Logout);
            Until(() => Host.CurrentActivity is LoginActivity || Host.Dialogs.Count > 0);
            if (Host.Dialogs.Count > 0)
                Answer(StringTable.LogoutWarning, true);
        }

        /// <summary>Answers the dialog that shows the message: yes (positive) or no (negative).</summary>
        public static void Answer(string message, bool yes)
        {
            Until(() => Host.Dialogs.OfType<AlertDialog>().Any(d => d.Message == message), message);
            var dialog = Host.Dialogs.OfType<AlertDialog>().First(d => d.Message == message);
            Host.Invoke(() => dialog.GetButton((int)(yes ? DialogButtonType.Positive : DialogButtonType.Negative)).PerformClick());
        }

        /// <summary>What the server keeps for the device's user ("pushchannel", "feedback").</summary>
        public JToken Kept(string type) => JToken.Parse(Other.Call(HttpMethod.Get, Server.Url + type, AppState.Instance.Account.Token.ToString(), null));

        /// <summary>The device's own user, a fresh guest each time.</summary>
        public MainActivity FreshUser()
        {
            LoggedOut();
            return SignedIn();
        }

        /// <summary>Another user, driven through plain calls to the server.</summary>
        public sealed class Other
        {
            static readonly HttpClient s_http = new HttpClient();
            readonly string _url, _auth;
            public readonly string Id;

            public Other(string url)
            {
                _url = url;
                var user = JObject.Parse(Call(HttpMethod.Post, url + "user", null, "null"));
                Id = (string)user["Id"];
                _auth = "Guest " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Id + ":" + (string)user["Password"]));
            }

            public string Call(string type) => Call(HttpMethod.Get, _url + type, _auth, null);

            public string Put(string type, object body) => Call(HttpMethod.Put, _url + type, _auth, JsonConvert.SerializeObject(body));

            internal static string Call(HttpMethod method, string url, string auth, string body)
            {
                var request = new HttpRequestMessage(method, url) { Content = body == null ? null : new StringContent(body) };
                if (auth != null)
                    request.Headers.TryAddWithoutValidation("Authorization", auth);
                return s_http.Send(request).EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            }
        }
    }
}
