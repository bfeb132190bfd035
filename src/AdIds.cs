/*
 * Asset holding the three Google Mobile Ads unit IDs that AdsManager reads when requesting banner,
 * interstitial and rewarded ads.
 */
using GoogleMobileAds.Api;
using UnityEngine;

[CreateAssetMenu]
public class AdIds : ScriptableObject
{
    public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
    public string rewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
}
