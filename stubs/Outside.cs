// Stand-in for the AdMob ad plug-in that src/admob.cs calls, an ad service: not the real plug-in,
// only the members that src/ uses. It serves no ad, keeps what it was asked and prints one line for
// each call.
using System;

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
