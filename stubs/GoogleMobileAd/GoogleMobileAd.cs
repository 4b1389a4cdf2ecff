// Stand-in for the ad plug-in, not the plug-in itself: no ad network is reached. An interstitial
// loads at once, and showing it prints a line and raises its opened and closed events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleMobileAdController
{
    private readonly Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();

    public void addEventListener(string eventName, Action handler)
    {
        if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action>();
        listeners[eventName].Add(handler);
    }

    public void removeEventListener(string eventName, Action handler)
    {
        if (listeners.TryGetValue(eventName, out List<Action> handlers)) handlers.Remove(handler);
    }

    internal void dispatch(string eventName)
    {
        if (listeners.TryGetValue(eventName, out List<Action> handlers))
            foreach (Action handler in handlers.ToArray()) handler();
    }
}

public static class GoogleMobileAd
{
    public static GoogleMobileAdController controller;
    public static int interstitialsShown;

    // Each scene's script initialises the plug-in anew, so only its own listeners are called.
    public static void Init()
    {
        controller = new GoogleMobileAdController();
    }

    public static void LoadInterstitialAd()
    {
        controller.dispatch("on_interstitial_ad_loaded");
    }

    public static void ShowInterstitialAd()
    {
        interstitialsShown++;
        Debug.Log("Ad: interstitial shown");
        controller.dispatch("on_interstitial_ad_opened");
        controller.dispatch("on_interstitial_ad_closed");
    }
}
