// Stand-in for the two ad SDKs that ADManager calls (GoogleMobileAds.Api and
// UnityEngine.Advertisements): plain ad services that show nothing, write a line for each full-screen
// ad, and remember which banners are shown.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50), SmartBanner = new AdSize(-1, -2);

        public AdSize(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition { Top, TopLeft, TopRight, BottomLeft, BottomRight }

    public class BannerView
    {
        // The host's part: every banner made, so that the host can list the visible ones.
        public static readonly List<BannerView> all = new List<BannerView>();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Size = adSize;
            Position = position;
            all.Add(this);
        }

        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool Visible { get; private set; }

        public void LoadAd(AdRequest request) => Visible = true;
        public void Show() => Visible = true;
        public void Hide() => Visible = false;
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("Ad: interstitial shown");
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId) { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady() => initialized;
        public static bool IsReady(string placementId) => initialized;
        public static void Show() => Show("video", null);

        // The video plays to its end at once.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad: " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
