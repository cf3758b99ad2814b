/*
 * Lists the ways a friend can be found; Match is the zero default.
 */
using Nine.Storage;
using System.ComponentModel.DataAnnotations;

namespace Nine.Service.Messaging
{
    public enum FriendSource
    {
        Match, Find, Nearby, Recommend, FriendRequest
    }
}
