// Stand-in for the chat service back end (not in the project): the server's in-memory state.
// Users and their credentials, each user's stored records (Profile, Contact, Connect), the
// notification queue read by the client's long poll, the waiting match requests and the blobs.
// Everything lives behind one lock; nothing is persisted.
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class Notice
    {
        public string To;
        public string Type;
        public string Content;
        public DateTime Time;

        public JObject ToJson() => new JObject
        {
            ["To"] = To,
            ["Type"] = Type,
            ["Content"] = Content,
            ["Time"] = Time,
        };
    }

    public sealed class State
    {
        /// <summary>A waiting match request not sent again within this time is dropped.</summary>
        static readonly TimeSpan MatchLifetime = TimeSpan.FromSeconds(90);

        readonly object _gate = new object();
        readonly TimeSpan _pollTime;
        DateTime _lastTime = DateTime.MinValue;

        readonly Dictionary<string, string> _passwords = new Dictionary<string, string>();                // guest id -> password
        readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();                   // issued token -> user id
        readonly Dictionary<string, string> _externalAccounts = new Dictionary<string, string>();         // provider|account id -> user id
        readonly Dictionary<string, SortedDictionary<string, JObject>> _records = new Dictionary<string, SortedDictionary<string, JObject>>(); // user|type -> key -> record
        readonly Dictionary<string, List<Notice>> _notices = new Dictionary<string, List<Notice>>();
        readonly Dictionary<string, TaskCompletionSource> _signals = new Dictionary<string, TaskCompletionSource>();
        readonly List<(string UserId, JObject Match, DateTime Seen)> _waiting = new List<(string, JObject, DateTime)>();
        readonly Dictionary<string, JObject> _pushChannels = new Dictionary<string, JObject>();
        readonly List<JObject> _feedback = new List<JObject>();
        readonly List<JObject> _abuseReports = new List<JObject>();
        readonly Dictionary<string, byte[]> _blobs = new Dictionary<string, byte[]>();

        public const string TokenType = "Bearer";

        public State(TimeSpan pollTime)
        {
            _pollTime = pollTime;
        }

        /// <summary>UTC now, strictly later than any time given out before, so a poll's From never hides a newer notice.</summary>
        public DateTime NextTime()
        {
            lock (_gate)
            {
                var now = DateTime.UtcNow;
                if (now <= _lastTime)
                    now = _lastTime.AddTicks(1);
                return _lastTime = now;
            }
        }

        static string NewId() => Guid.NewGuid().ToString("N");

        static string NewSecret() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        // Users and credentials

        public (string Id, string Password) CreateGuest()
        {
            var id = NewId();
            var password = NewSecret();
            lock (_gate)
                _passwords[id] = password;
            return (id, password);
        }

        /// <summary>The user id for an "Authorization: Schema Token" value, or null when unknown.</summary>
        public string Authenticate(string authorization)
        {
            if (string.IsNullOrWhiteSpace(authorization))
                return null;
            var parts = authorization.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2)
                return null;
            var (schema, token) = (parts[0], parts[1].Trim());

            lock (_gate)
            {
                if (string.Equals(schema, "Guest", StringComparison.OrdinalIgnoreCase))
                {
                    string text;
                    try { text = Encoding.UTF8.GetString(Convert.FromBase64String(token)); }
                    catch (FormatException) { return null; }
                    var colon = text.IndexOf(':');
                    if (colon <= 0)
                        return null;
                    var id = text.Substring(0, colon);
                    return _passwords.TryGetValue(id, out var password) && password == text.Substring(colon + 1) ? id : null;
                }
                if (string.Equals(schema, TokenType, StringComparison.OrdinalIgnoreCase))
                    return _tokens.TryGetValue(token, out var userId) ? userId : null;
                return null;
            }
        }

        /// <summary>
        /// Provider sign-in is a service that is not rebuilt: the account id is a hash of the
        /// provider and the code (or URL), so the same pair always gives the same account, which
        /// always maps to the same user. A new account is linked to the caller when the request
        /// was signed, otherwise to a new user. Returns the user id and a newly issued token.
        /// </summary>
        public (string UserId, string Token) ConnectUser(string provider, string codeOrUrl, string caller)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(provider.ToLowerInvariant() + "\n" + codeOrUrl));
            var accountId = Convert.ToHexString(hash, 0, 10).ToLowerInvariant();
            var token = NewSecret();
            lock (_gate)
            {
                var accountKey = provider.ToLowerInvariant() + "|" + accountId;
                if (!_externalAccounts.TryGetValue(accountKey, out var userId))
                    _externalAccounts[accountKey] = userId = caller ?? NewId();
                _tokens[token] = userId;

                Records(userId, "connect")[provider] = new JObject
                {
                    ["UserId"] = userId,
                    ["Provider"] = provider,
                    ["AccountId"] = accountId,
                    ["Name"] = provider + " " + accountId.Substring(0, 6),
                    ["Time"] = NextTime(), // the lock is re-entrant
                };
                return (userId, token);
            }
        }

        // Per-user records

        SortedDictionary<string, JObject> Records(string userId, string type)
        {
            var name = userId + "|" + type;
            if (!_records.TryGetValue(name, out var records))
                _records[name] = records = new SortedDictionary<string, JObject>(StringComparer.Ordinal);
            return records;
        }

        public JObject GetRecord(string userId, string type, string key)
        {
            lock (_gate)
                return Records(userId, type).TryGetValue(key, out var record) ? (JObject)record.DeepClone() : null;
        }

        public void PutRecord(string userId, string type, string key, JObject record)
        {
            lock (_gate)
                Records(userId, type)[key] = (JObject)record.DeepClone();
        }

        public bool DeleteRecord(string userId, string type, string key)
        {
            lock (_gate)
                return Records(userId, type).Remove(key);
        }

        /// <summary>
        /// FindByKey: with key, the keys equal to it or starting with it; otherwise min &lt;= key
        /// &lt; max, an empty bound being open. Sorted by key (ordinal), at most count.
        /// </summary>
        public JArray FindByKey(string userId, string type, string min, string max, string key, int? count)
        {
            lock (_gate)
            {
                var found = Records(userId, type)
                    .Where(r => !string.IsNullOrEmpty(key)
                        ? r.Key.StartsWith(key, StringComparison.Ordinal)
                        : (string.IsNullOrEmpty(min) || string.CompareOrdinal(min, r.Key) <= 0) &&
                          (string.IsNullOrEmpty(max) || string.CompareOrdinal(r.Key, max) < 0))
                    .Select(r => r.Value.DeepClone());
                if (count.HasValue)
                    found = found.Take(Math.Max(0, count.Value));
                return new JArray(found);
            }
        }

        // Notifications

        /// <summary>Queues a notification for a user and wakes that user's waiting polls.</summary>
        public void Push(string to, string type, JToken content)
        {
            if (string.IsNullOrEmpty(to))
                return;
            lock (_gate)
            {
                if (!_notices.TryGetValue(to, out var list))
                    _notices[to] = list = new List<Notice>();
                list.Add(new Notice
                {
                    To = to,
                    Type = type,
                    Content = content.ToString(Newtonsoft.Json.Formatting.None),
                    Time = NextTime(),
                });
                if (_signals.Remove(to, out var signal))
                    signal.TrySetResult();
            }
        }

        /// <summary>
        /// Long poll: the user's notifications newer than from; when there are none, waits for
        /// one until the poll time runs out and then answers an empty array.
        /// </summary>
        public async Task<JArray> Poll(string userId, DateTime from, CancellationToken cancel)
        {
            var deadline = DateTime.UtcNow + _pollTime;
            while (true)
            {
                Task signal;
                lock (_gate)
                {
                    if (_notices.TryGetValue(userId, out var list))
                    {
                        // The client asks from the newest notification it has, so older ones are delivered.
                        list.RemoveAll(n => n.Time <= from);
                        var newer = list.Where(n => n.Time > from).ToList();
                        if (newer.Count > 0)
                            return new JArray(newer.Select(n => n.ToJson()));
                    }
                    if (!_signals.TryGetValue(userId, out var tcs))
                        _signals[userId] = tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                    signal = tcs.Task;
                }

                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return new JArray();
                try
                {
                    await signal.WaitAsync(left, cancel);
                }
                catch (TimeoutException)
                {
                    return new JArray();
                }
            }
        }

        // Matching

        /// <summary>
        /// Enters or refreshes the user's waiting request, then pairs it with the longest waiting
        /// request of the same Group that fits (From is one's own gender, To the wanted partner's,
        /// null meaning anyone). Returns the matched pair, or null while still waiting.
        /// </summary>
        public string[] EnterMatch(string userId, JObject match)
        {
            lock (_gate)
            {
                var now = DateTime.UtcNow;
                _waiting.RemoveAll(w => w.UserId == userId || now - w.Seen > MatchLifetime);

                string group = (string)match["Group"], from = (string)match["From"], to = (string)match["To"];
                var index = _waiting.FindIndex(w =>
                    string.Equals((string)w.Match["Group"], group, StringComparison.Ordinal) &&
                    (to == null || to == (string)w.Match["From"]) &&
                    ((string)w.Match["To"] == null || (string)w.Match["To"] == from));

                if (index < 0)
                {
                    _waiting.Add((userId, match, now));
                    return null;
                }

                var partner = _waiting[index].UserId;
                _waiting.RemoveAt(index);
                return new[] { partner, userId };
            }
        }

        public void LeaveMatch(string userId)
        {
            lock (_gate)
                _waiting.RemoveAll(w => w.UserId == userId);
        }

        // Kept only: push channels, feedback and abuse reports

        public void SetPushChannel(string userId, JObject channel)
        {
            lock (_gate)
                _pushChannels[userId] = channel;
        }

        public JObject PushChannel(string userId)
        {
            lock (_gate)
                return _pushChannels.TryGetValue(userId, out var channel) ? (JObject)channel.DeepClone() : null;
        }

        public JObject[] Feedback(string userId)
        {
            lock (_gate)
                return _feedback.Where(f => (string)f["UserId"] == userId).Select(f => (JObject)f.DeepClone()).ToArray();
        }

        public void AddFeedback(JObject feedback)
        {
            lock (_gate)
                _feedback.Add(feedback);
        }

        public void AddAbuseReport(JObject report)
        {
            lock (_gate)
                _abuseReports.Add(report);
        }

        // Blobs

        public void PutBlob(string key, byte[] bytes)
        {
            lock (_gate)
                _blobs[key] = bytes;
        }

        public byte[] GetBlob(string key)
        {
            lock (_gate)
                return _blobs.TryGetValue(key, out var bytes) ? bytes : null;
        }
    }
}
