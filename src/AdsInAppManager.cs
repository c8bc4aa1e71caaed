using UnityEngine;

/// <summary>
/// Shows interstitial and rewarded video ads through the ad network, and opens the Rate Us and
/// Privacy Policy pages. A rewarded video from "Menu" gives gems; one from "Game" gives the extra
/// chance.
/// </summary>
public class AdsInAppManager : MonoBehaviour
{
    [SerializeField]
    private string RateUsURL;
    [SerializeField]
    private string PrivacyPolicyURL;

    public bool isRewardedVideoAvailable()
    {
        return AdNetwork.RewardedVideoReady;
    }

    public void ShowIntersitialAds()
    {
        AdNetwork.ShowInterstitial();
    }

    public void showRewardedVideo(string placement)
    {
        AdNetwork.ShowRewardedVideo(() =>
        {
            if (placement == "Menu")
            {
                FindObjectOfType<Menu>().UserCompleteRewardedVideo();
            }
            else if (placement == "Game")
            {
                FindObjectOfType<LevelManager>().UserPurchaseReward();
            }
        });
    }

    public void showRateUs()
    {
        Application.OpenURL(RateUsURL);
    }

    public void PrivacyPolicyButtonPressed()
    {
        Application.OpenURL(PrivacyPolicyURL);
    }
}
