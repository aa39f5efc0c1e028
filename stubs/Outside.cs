// Stand-ins for the code outside Unity that src/ calls: not the real libraries, only the members
// that src/ uses. AdMobAndroid stands in for the AdMob ad plug-in, an ad service: it serves no ad,
// keeps what it was asked and prints one line for each call.
using System;

namespace MScript { }

public enum AdMobAndroidAd { tablet_728x90 }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
    public static string publisherId;
    public static int refreshes;
    public static AdMobAndroidAd? banner;
    public static AdMobAdPlacement? placement;

    public static void init(string publisherId)
    {
        AdMobAndroid.publisherId = publisherId;
        Console.WriteLine("admob stand-in: init " + publisherId);
    }

    public static void refreshAd()
    {
        refreshes++;
        Console.WriteLine("admob stand-in: refreshAd (no ad is served)");
    }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        banner = type;
        AdMobAndroid.placement = placement;
        Console.WriteLine($"admob stand-in: createBanner {type} at {placement} (no ad is served)");
    }
}
