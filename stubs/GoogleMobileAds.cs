// Stand-in for Google Mobile Ads (namespace GoogleMobileAds.Api): it serves no ad. A banner only
// records whether it is loaded and on screen, for the start to print.
namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public class AdSize { public static readonly AdSize Banner = new AdSize(); }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class BannerView
    {
        public static BannerView last;
        public bool loaded, shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { last = this; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public void Show() { shown = true; }
        public void Hide() { shown = false; }
    }
}
