// Stand-in for the Google Mobile Ads plug-in: ads load at once; showing one prints it and closes it
// (a reward video also rewards). The enums AdPosition and Gender live in the game's own copy of the
// API (src/GoogleMobileAds/Api); this library holds the rest it calls.
using System;

namespace GoogleMobileAds.Api
{
    public enum PurchaseResolutionType { Canceled, Failure, Invalid, Success }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            Console.WriteLine("[Ads] interstitial shown");
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { loaded = false; }
    }

    public class BannerView
    {
        private readonly object position;
        public BannerView(string adUnitId, AdSize adSize, object position) { this.position = position; }
        public void LoadAd(AdRequest request) { }
        public void Show() { Console.WriteLine("[Ads] banner shown at " + position); }
        public void Hide() { Console.WriteLine("[Ads] banner hidden"); }
    }

    public class RewardBasedVideoAd
    {
        private bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            Console.WriteLine("[Ads] reward video shown");
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
