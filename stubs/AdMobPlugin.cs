// Stand-in for the AdMob plugin, an ad service: no network; it keeps and prints what it was asked.
using UnityEngine;

public class AdMobPlugin : MonoBehaviour {
    public enum AdSize { SMART_BANNER }

    public string adUnitId;
    public bool requested, shown;

    public void CreateBanner(string adUnitId, AdSize adSize, bool isTopPosition, string interstitialId, bool isTestDevice) {
        this.adUnitId = adUnitId;
        print("AdMob: banner " + adSize + " for " + adUnitId);
    }

    public void RequestAd() {
        requested = true;
        print("AdMob: ad requested");
    }

    public void ShowBanner() {
        shown = true;
        print("AdMob: banner shown");
    }
}
