using GoogleMobileAds.Api;

/// <summary>
/// The game's shared state, kept across scene loads: the category (mode), the zero-based level,
/// the result for the result scene (game), the lost-game count for video ads and the banner.
/// </summary>
public static class GameConstantsLocal
{
    public static int mode, levelId, game, showVideoAd;
    public static BannerView bannerView;
}
