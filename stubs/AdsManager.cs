// Stand-in for the ad service: shows no ad, only logs that an interstitial was asked for.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("Ads: interstitial shown");
    }
}
