/*
 * Value sets for age group, friend source, gender, pairing mode and theme. Each enum's first
 * member is zero, so default(Gender) is Unknown, default(AgeGroup) is None and
 * default(PairingMode) is Random.
 */
namespace TalkToSomeone
{
    public enum AgeGroup
    {
        None,
        Between13And17,
        Between18And24,
        Between25And34,
        Between35And49,
        Above50,
    }

    public enum FriendSource
    {
        Match,
        Find,
        Nearby,
        Recommend,
        FriendRequest
    }

    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }

    public enum PairingMode
    {
        Random,
        GirlToGuy,
        GuyToGirl,
        GirlToGirl,
        GuyToGuy,
    }

    public enum ThemeType
    {
        Light,
        Dark
    }
}
