/*
 * Tracks app focus in Context. On losing focus it records the unscaled time; on regaining focus
 * after longer than DataManager.TimeAdPause it shows an interstitial. All of this is skipped while
 * Context.isShowAd is set.
 */
using UnityEngine;

public class CheckAppPause : PersistentSingleton<CheckAppPause>
{
    void Start()
    {
        
    }

    void Update()
    {

    }

    private void OnApplicationFocus(bool focus)
    {
        if (Context.isShowAd)
        {
            return;
        }
        if (Context.isPause&&focus && Time.unscaledTime-Context.timePause>DataManager.TimeAdPause)
        {
            Debug.Log("Show Ad");
            PersistentSingleton<GoogleAds>.Instance.ShowInterstitialAds();
        }
        Debug.Log("Focus: "+focus+" - "+Time.unscaledTime);
        if (!focus && !Context.isPause)
        {
            Context.timePause = Time.unscaledTime;
        }
        Context.isPause = !focus;
    }
}
