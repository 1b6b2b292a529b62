// Stand-in for the Heyzap ad SDK: a fetched ad is available; Show prints what it shows and sends
// its events one frame later to the listener set at that time. No ad network is reached.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options)
        {
            Console.WriteLine("[ads] started");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static bool fetched;
        static AdDisplayListener listener;

        public static void Fetch() { fetched = true; }

        public static bool IsAvailable() { return fetched; }

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            Console.WriteLine("[ads] rewarded video");
            Engine.Later(() => listener?.Invoke("incentivized_result_complete", ""));
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static bool fetched;
        static AdDisplayListener listener;

        public static void Fetch() { fetched = true; }

        public static bool IsAvailable() { return fetched; }

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            Console.WriteLine("[ads] interstitial");
            Engine.Later(() =>
            {
                listener?.Invoke("show", "");
                listener?.Invoke("hide", "");
            });
        }
    }

    // Banners by tag: a fetched banner has loaded one frame later (the listener hears "loaded");
    // Show and Hide print what shows.
    public static class HZBannerAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch(string tag)
        {
            Engine.Later(() => listener?.Invoke("loaded", tag));
        }

        public static void Show(string tag)
        {
            Console.WriteLine("[ads] banner " + tag + " shown");
        }

        public static void Hide(string tag)
        {
            Console.WriteLine("[ads] banner " + tag + " hidden");
        }
    }
}
