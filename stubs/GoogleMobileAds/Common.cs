/*
 * Stand-in for the ad plug-in's client side (not the plug-in itself): the listener and client
 * interfaces, and DummyClient, the client for a platform with no ad network. Its loads fail, and
 * say so to the listener; showing and hiding only log.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdListener
	{
		void FireAdFailedToLoad(string message);
	}

	public interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
		void LoadAd(AdRequest request);
		void ShowBannerView();
		void HideBannerView();
	}

	public interface IGoogleMobileAdsInterstitialClient
	{
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
	}

	internal class DummyClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		readonly IAdListener listener;

		public DummyClient(IAdListener listener)
		{
			this.listener = listener;
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			Debug.Log("Dummy banner view for " + adUnitId);
		}

		public void CreateInterstitialAd(string adUnitId)
		{
			Debug.Log("Dummy interstitial for " + adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			listener.FireAdFailedToLoad("No ad network on this platform: no ad could load");
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void ShowBannerView()
		{
			Debug.Log("Dummy banner view: show");
		}

		public void HideBannerView()
		{
			Debug.Log("Dummy banner view: hide");
		}

		public void ShowInterstitial()
		{
			Debug.Log("Dummy interstitial: show");
		}
	}
}
