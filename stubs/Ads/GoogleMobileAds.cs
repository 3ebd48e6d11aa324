// Stand-in for GoogleMobileAds.Api (Google Mobile Ads): the banner the menu asks for. No ads are
// rebuilt here: nothing is fetched and no ad is ever shown.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        // Nothing is fetched.
        public void LoadAd(AdRequest request)
        {
        }

        // Nothing is shown.
        public void Show()
        {
        }
    }
}
