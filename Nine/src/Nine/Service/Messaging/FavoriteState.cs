/*
 * Declares messaging types: a four-valued favorite state between two sides, a chat UI contract
 * that queries conversations and shows contacts or images, and text or audio input.
 */
namespace Nine.Service.Messaging
{
    public enum FavoriteState
    {
        None,
        Both,
        LikesMe,
        LikesHim
    }

    public interface IChatUI
    {
        bool InAnyConversation();
        bool InConversation(string contactId);
        bool InActiveConversation(string contactId);
        void ShowContact(string contactId);
        void ShowImage(string[] images, int selected);
    }

    public enum MessageInputMethod
    {
        Text,
        Audio,
    }
}
