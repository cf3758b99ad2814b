/*
 * Lists push notification platforms; None is third, so an unset field reads WindowsPhone.
 */
using Nine.Storage;
using System.ComponentModel.DataAnnotations;

namespace Nine.Service.Messaging
{
    public enum PushChannelPlatform
    {
        WindowsPhone,
        WindowsStore,
        None,
    }
}
