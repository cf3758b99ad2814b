using Nine.Storage;

namespace Nine.Service.Messaging
{
    class ProfileStatistics : IKeyed, IOwned
    {
        public string UserId { get; set; }

        public int MessagesSent { get; set; }

        public string GetKey() => UserId;
    }
}
