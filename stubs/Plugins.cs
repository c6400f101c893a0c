// Stand-ins for two Unity plug-ins whose services are not had here: Google Analytics, which only
// logs each screen name to the console, and AdMob interstitial ads, with no ad network behind it:
// a loaded interstitial is only a flag, and showing one logs it.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Debug.Log("Analytics: screen " + title);
    }
}

public class AdmobAd
{
    static AdmobAd instance;
    bool interstitialReady;

    public static AdmobAd Instance()
    {
        return instance ?? (instance = new AdmobAd());
    }

    public void LoadInterstitialAd(bool useTestId)
    {
        interstitialReady = true;
        Debug.Log("AdMob: interstitial loaded" + (useTestId ? " with the test id" : ""));
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialReady)
            return;
        interstitialReady = false;
        Debug.Log("AdMob: interstitial shown");
    }
}
