// Stand-in for the ad service: shows no ad and logs each call.
using UnityEngine;

public class AdMobManager : MonoBehaviour {
    static AdMobManager instance = null;
    public static AdMobManager Instance { get { return instance; } }

    void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject);
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    public void RequestBanner() { Debug.Log("Ads: banner requested"); }
    public void RequestInterstitial() { Debug.Log("Ads: interstitial requested"); }
    public void ShowInterstitial() { Debug.Log("Ads: interstitial shown"); }
}
