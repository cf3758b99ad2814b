/*
 * Enumerations naming the ad providers a client can use and where a banner or skyscraper ad is
 * placed.
 */
namespace Nine.Service.Advertising
{
    public enum AdProvider
    {
        None,
        PubCenter,
        Admob,
        MsnAd,
        Smartmad,
        Smaato,
        AdBuddiz,
    }

    public enum AdPlacement
    {
        Banner,
        Skyscraper,
    }
}
