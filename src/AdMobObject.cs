/*
 * Declares an attribute for marking native callback methods, and an ad behaviour whose
 * constructor, OnGUI and interstitial handlers change no state.
 */
using UnityEngine;

/// <summary>
/// The constructor ignores its type argument, so the attribute acts purely as a marker.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
	public MonoPInvokeCallbackAttribute(System.Type type) {}
}

public class AdMobObject : MonoBehaviour
{

	private const string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";

	public AdMobObject () 
	{
	
	}
	void OnGUI()
	{
	}
	
	// === Interstitial callbacks === //
	void OnInterstisialsLoaded()
	{
	}
	
	void OnInterstisialsOpen()
	{
	}
	 
}
