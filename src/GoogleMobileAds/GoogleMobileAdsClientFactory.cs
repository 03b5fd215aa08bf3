/*
 * Builds both banner and interstitial clients as a DummyClient. Each one is handed the caller's
 * listener, so both ad kinds share one client type.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds
{

    internal class GoogleMobileAdsClientFactory
    {
        internal static IGoogleMobileAdsBannerClient GetGoogleMobileAdsBannerClient(IAdListener listener)
        {
            return new DummyClient(listener);
        }

        internal static IGoogleMobileAdsInterstitialClient GetGoogleMobileAdsInterstitialClient(IAdListener listener)
        {
            return new DummyClient(listener);
        }
    }
}
