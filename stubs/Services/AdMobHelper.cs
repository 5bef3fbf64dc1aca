// Stand-in for the ad network's helper: no ad is ever served. Banners show nothing and a rewarded
// video ends at once with no reward (null).
using System;

public static class AdMobHelper
{
    public class Reward
    {
        public double Amount;
    }

    public static void RequestBannerAd(bool atTop, string keywords)
    {
    }

    public static void HideBannerView()
    {
    }

    public static void ShowRewardBasedVideoAd(Action<Reward> callback)
    {
        callback(null);
    }
}
