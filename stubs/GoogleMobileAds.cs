// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network; it counts the ads that
// were requested and shown.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        public static int requested, shown;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { requested++; }
        public void Show() { shown++; }
        public void Destroy() { }
    }

    public class BannerView
    {
        public static int shown;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void Show() { shown++; }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }
}
