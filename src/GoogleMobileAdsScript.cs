using UnityEngine;
using GoogleMobileAds.Api;
using System;

//google ad docs: https://developers.google.com/mobile-ads-sdk/download

public class GoogleMobileAdsScript : MonoBehaviour
{
#if UNITY_ANDROID
  private const string MY_BANNERS_AD_UNIT_ID = "unexpected_platform";
#elif UNITY_IPHONE
  private const string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
#else
  private const string MY_BANNERS_AD_UNIT_ID = "unexpected_platform";
#endif

#if UNITY_ANDROID
  private const string MY_INTERSTISIALS_AD_UNIT_ID = "unexpected_platform";
#elif UNITY_IPHONE
  private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
#else
  private const string MY_INTERSTISIALS_AD_UNIT_ID = "unexpected_platform";
#endif

	public bool adHidden;

	BannerView bannerView;
	InterstitialAd interstitial;

	// Use this for initialization
	void Start()
	{
		RequestBanner();
	}

	private void RequestBanner()
	{
		bannerView = new BannerView(MY_BANNERS_AD_UNIT_ID, AdSize.SmartBanner, AdPosition.Top);

		// Called when an ad request has successfully loaded.
		bannerView.AdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.AdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.AdOpened += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.AdClosing += HandleAdClosing;
		// Called when the user returned from the app after an ad click.
		bannerView.AdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.AdLeftApplication += HandleAdLeftApplication;

		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}

	private void RequestInterstitial()
	{
		// Create an interstitial.
		interstitial = new InterstitialAd(MY_INTERSTISIALS_AD_UNIT_ID);

			// Called when an ad request has successfully loaded.
			interstitial.AdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.AdOpened += HandleInterstitialOpened;
		// Called when the user returned from the app after an ad click.
		interstitial.AdClosing += HandleInterstitialClosing;
		// Called when the interstitial ad is closed.
		interstitial.AdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		// Load an interstitial ad
		interstitial.LoadAd(createAdRequest());
	}

	// Returns an ad request.
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	private void ShowInterstitial()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else
		{
			print("Interstitial is not ready yet.");
		}
	}


	public void HideAd()
	{
		bannerView.Hide();
		adHidden = true;
	}

	public void ShowAd()
	{
		if (bannerView != null)
		{
			bannerView.Show();
			adHidden = false;
		}
	}

	void Update()
	{
		if (bannerView != null)
		{
			GlobalsScript.adsShowing = true;
		}
		else
		{
			GlobalsScript.adsShowing = false;
		}
	}

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		bannerView.Show();
		print("HandleAdLoaded event received.");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}

	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}

	#endregion
}
