// Stand-in for the ad and cross-promotion services (AdsInappManager, CrossPromotion): each call
// prints what it would show or open and remembers it. The manager is a singleton kept across
// scenes like the game's managers. A rewarded video, when ready, plays out at
// once and pays its reward through the Store beside the manager. DG.Tweening: Store imports the
// namespace and calls nothing from it.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    static AdsInappManager instance;
    /// <summary>Whether a rewarded video is ready; the host or a test may turn it off.</summary>
    public bool videoReady = true;
    public bool bannerShown;
    /// <summary>What was last shown or opened.</summary>
    public string shown;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    void Show(string what)
    {
        shown = what;
        Debug.Log("Ads: " + what);
    }

    public bool isRewardedVideoAvailable() => videoReady;

    public void showRewardedVideo()
    {
        if (!videoReady)
            return;
        Show("rewarded video, watched to the end");
        GetComponent<Store>().userCompletedChartboostVideo();
    }

    public void showInterstitialAd() => Show("interstitial ad");
    public void showRateUs() => Show("rate us page");
    public void ShowPrivacyPolicy() => Show("privacy policy");
    public void showMoreApps() => Show("more apps page");

    public void showBannerAd()
    {
        bannerShown = true;
        Debug.Log("Ads: banner shown");
    }

    public void hideBannerAd()
    {
        bannerShown = false;
        Debug.Log("Ads: banner hidden");
    }
}

/// <summary>Kept across scenes with the AdsInappManager it sits under.</summary>
public class CrossPromotion : MonoBehaviour
{
    public bool iconShown, interstitialShown;

    void Set(ref bool flag, bool value, string what)
    {
        flag = value;
        Debug.Log("CrossPromotion: " + what + (value ? " shown" : " hidden"));
    }

    public void showCPIcon() => Set(ref iconShown, true, "icon");
    public void hideCPIcon() => Set(ref iconShown, false, "icon");
    public void showCPInterstatial() => Set(ref interstitialShown, true, "interstitial");
    public void hideCPInterstitial() => Set(ref interstitialShown, false, "interstitial");
}

namespace DG.Tweening
{
    static class DOTween { }
}
