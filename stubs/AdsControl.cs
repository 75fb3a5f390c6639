// Stand-in for the ad service: not an ad SDK. It shows no ads, it only logs when one would show.
using UnityEngine;

public class AdsControl : MonoBehaviour {
    public static AdsControl Instance;

    void Awake() {
        Instance = this;
    }

    public void ShowBanner() {
        Debug.Log("Ads: a banner would show now");
    }

    public void showAds() {
        Debug.Log("Ads: a full-screen ad would show now");
    }
}
