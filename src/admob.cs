/*
 * Initializes the Android ad plugin, requests an ad refresh, then waits two seconds before showing
 * a bottom-centered 728x90 banner.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class admob : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
        AdMobAndroid.refreshAd();
        yield return new WaitForSeconds(2);
        AdMobAndroid.createBanner(AdMobAndroidAd.tablet_728x90, AdMobAdPlacement.BottomCenter);
    }
    public virtual void Update()
    {
        
    }
}
