/*
 * Per-user count of sent messages, stored with the user id as its key.
 */
using Nine.Storage;

namespace Nine.Service.Messaging
{
    class ProfileStatistics : IKeyed, IOwned
    {
        public string UserId { get; set; }
        public int MessagesSent { get; set; }

        public string GetKey()
        {
            return UserId;
        }
    }
}
