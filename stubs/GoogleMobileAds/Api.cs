// Stand-in for Google's mobile ads SDK (GoogleMobileAds.Api), not its code: no ad service. The banner
// and interstitial write what they show or hide; an interstitial shows once a load, as the SDK's does.
// The rewarded video raises OnAdLoaded after a load, and OnAdRewarded after Show of a loaded video,
// each on the next frame, never inside the call.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs { }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { }
        public void Show() => Debug.Log("[ad] banner shown");
        public void Hide() => Debug.Log("[ad] banner hidden");
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => EngineLoop.later.Add(() => loaded = true);

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[ad] interstitial shown");
        }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => EngineLoop.later.Add(() =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("[ad] rewarded video shown");
            EngineLoop.later.Add(() => OnAdRewarded?.Invoke(this, new Reward()));
        }
    }
}
