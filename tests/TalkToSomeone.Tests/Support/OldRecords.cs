using System;
using Nine.Storage;

namespace TalkToSomeone.Tests
{
    /// <summary>
    /// Records as the old folder stores kept them, under the type names the migration reads.
    /// </summary>
    public static class OldRecords
    {
        public class Credential : IKeyed
        {
            public string UserId { get; set; }
            public string Schema { get; set; }
            public string Token { get; set; }
            public string ProfileName { get; set; }
            public string GetKey() => ProfileName ?? "Default";
        }

        public class MessageData : IKeyed
        {
            public string From { get; set; }
            public string To { get; set; }
            public string Id { get; set; }
            public string Text { get; set; }
            public DateTime Time { get; set; }
            public string GetKey() => StorageKey.Get(From, Time, Id);
        }
    }
}
