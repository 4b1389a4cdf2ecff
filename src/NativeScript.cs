/*
 * Interstitial ads through GoogleMobileAd. Start initialises the plugin and subscribes to the
 * interstitial events, and OnDestroy removes the same listeners. loadAndShowInterstitial only
 * requests a load; the ad is shown from the loaded callback, which needs a live NativeScript
 * instance to be registered.
 */
using UnityEngine;

public class NativeScript : MonoBehaviour {

    // Use this for initialization
    void Start () {

        GoogleMobileAd.Init();
        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
        GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", OnInterstisialsClosed);
    }

    void OnDestroy () {
        GoogleMobileAd.controller.removeEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
        GoogleMobileAd.controller.removeEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
        GoogleMobileAd.controller.removeEventListener("on_interstitial_ad_closed", OnInterstisialsClosed);
    }


    private bool IsInterstisialsAdReady = false;

    public static void loadAndShowInterstitial()
    {
        GoogleMobileAd.LoadInterstitialAd();
    }

    public static void trackEvent(string name)
    {
    }

    void OnInterstisialsLoaded()
    {
        // Shows the ad as soon as its load completes.
        GoogleMobileAd.ShowInterstitialAd();
    }

    void OnInterstisialsOpen()
    {
    }

    void OnInterstisialsClosed()
    {
    }

    public static void showToast(string title, string message)
    {
    }
}
