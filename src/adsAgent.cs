using UnityEngine;
using UnityEngine.Advertisements;

public class adsAgent : MonoBehaviour
{
    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    // Only a finished ad pays the reward: takeaway prices double for the rest of the visit.
    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            FindObjectOfType<ShopManager>().BoostAdsMultiplier(2);
        }
    }
}
