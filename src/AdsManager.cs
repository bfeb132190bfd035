/*
 * Keeps one ad controller that persists across scenes and loads a banner, an interstitial and a
 * rewarded video at start. Other code reaches it through the static instance and calls the Show
 * and Hide methods. The interstitial is recreated after each show, and the rewarded video is
 * requested again on every scene load.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    public AdIds adIds;
    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    public static AdsManager instance;

    
    /// <summary>
    /// The first instance becomes the singleton and survives scene loads, while any later copy
    /// destroys its own GameObject, so only one set of ads is requested. rewardBasedVideo is set
    /// here because the request made in Start uses it.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    

    // Start is called before the first frame update
    void Start()
    {
        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
        SceneManager.sceneLoaded += ReloadVideoAd;
    }

    void ReloadVideoAd(Scene scene, LoadSceneMode mode)
    {
        RequestRewardBasedVideo();
    }


    void RequestBanner()
    {
        bannerView = new BannerView(adIds.bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adIds.interstitialAdUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adIds.rewardedAdUnitId);
    }

    public void ShowVideo()
    {
        rewardBasedVideo.Show();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    public void ShowInterstitial()
    {
        interstitial.Show();
        RequestInterstitial();
    }
}
