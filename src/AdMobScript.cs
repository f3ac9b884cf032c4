/*
 * Wraps the Google Mobile Ads interstitial, banner and reward-based video behind small check and
 * show methods. Start attaches the reward video handlers and loads a first video only when
 * GameControll.get_AdsOn() is true, and each close of a video requests the next one.
 * showInterstitial shows something only after RequestInterstitial_static has loaded an ad. The
 * banner is built on the first showBanner and after that is only shown or hidden.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial, banner and reward video ads. The interstitial is static, so the one requested on
/// the Logo scene is still loaded when the garden scene asks for it.
/// </summary>
public class AdMobScript : MonoBehaviour
{
    private const string adUnitId_Interstitial = "YOUR_ADMOB_INTERSTITIAL_ID";
    private const string adUnitId_Banner = "YOUR_ADMOB_BANNER_ID";
    private const string adUnitId_RewardVideo = "YOUR_ADMOB_REWARDVIDEO_ID";

    private static InterstitialAd interstitial;
    private BannerView bannerView;

    void Start()
    {
        if (GameControll.get_AdsOn())
        {
            RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
            RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
            RequestRewardVideo();
        }
    }

    void OnDestroy()
    {
        // This removes the handlers from the shared RewardBasedVideoAd.Instance, which outlives
        // this object. It also runs when ads were off; removing a handler that was never attached
        // does nothing.
        RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    //インタースティシャル広告
    public static void RequestInterstitial_static()
    {
        // A new request replaces the old one: the previous ad is destroyed before the field is
        // overwritten, so only the newest ad can be shown.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId_Interstitial);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public static bool InterstitialLoaded_static()
    {
        return interstitial != null && interstitial.IsLoaded();
    }

    public bool InterstitialLoaded()
    {
        return InterstitialLoaded_static();
    }

    public void showInterstitial()
    {
        if (InterstitialLoaded_static())
        {
            interstitial.Show();
        }
    }

    //リワード動画広告
    private void RequestRewardVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), adUnitId_RewardVideo);
    }

    public bool rewardIsLoaded()
    {
        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void showRewardVideo()
    {
        if (rewardIsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (Data.isDebug)
        {
            Debug.Log("RewardVideo : rewarded");
        }
    }

    //閉じたら次の動画を読み込む
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardVideo();
    }

    //バナー広告
    public void showBanner()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(adUnitId_Banner, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void closeBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }
}
