/*
 * Stand-in for the ad plug-in's API classes (not the plug-in itself). Each ad gets its client from
 * the factory in src/GoogleMobileAds, hands itself in as the listener, and raises its events when
 * the client calls the listener. With no ad network here only a failed load is ever reported.
 */
using System;
using GoogleMobileAds.Common;

// Only a failed load can happen here, so the other events are subscribed to but never raised.
#pragma warning disable 67

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top
	}

	/// <summary>
	/// The events of an ad, raised when its client calls it as the listener.
	/// </summary>
	public abstract class AdEvents : IAdListener
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		void IAdListener.FireAdFailedToLoad(string message)
		{
			if (AdFailedToLoad != null)
				AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = message });
		}
	}

	public class BannerView : AdEvents
	{
		readonly IGoogleMobileAdsBannerClient client;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request)
		{
			client.LoadAd(request);
		}

		public void Show()
		{
			client.ShowBannerView();
		}

		public void Hide()
		{
			client.HideBannerView();
		}
	}

	public class InterstitialAd : AdEvents
	{
		readonly IGoogleMobileAdsInterstitialClient client;

		public InterstitialAd(string adUnitId)
		{
			client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			client.LoadAd(request);
		}

		public bool IsLoaded()
		{
			return client.IsLoaded();
		}

		public void Show()
		{
			client.ShowInterstitial();
		}
	}
}
