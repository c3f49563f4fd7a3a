// Stand-in of the ad service's interstitial script: there are no ads here; ShowAds only prints
// "[ad] interstitial".
using UnityEngine;

public class PELBERIAShowInterstitial : MonoBehaviour {
    public static PELBERIAShowInterstitial Instance;

    private void Awake() {
        Instance = this;
    }

    public void ShowAds() {
        print("[ad] interstitial");
    }
}
