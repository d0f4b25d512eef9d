using UnityEngine;
using UnityEngine.Advertisements;

public class AdsListener : IUnityAdsListener {

    public string myPlacementId = "rewardedVideo";
    public bool isReady = false;

    /// <summary>
    /// Only a finished view of the rewarded placement pays out; skipped or failed views give
    /// nothing. adType chooses between a free reset and +5 gold.
    /// </summary>
    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult) {
        // Define conditional logic for each ad completion status:
        if(placementId == myPlacementId) {
            if(showResult == ShowResult.Finished) {
                if(GameManager.Instance.adType == GameManager.AdType.resetGame) {
                    PlayerController.Instance.GameReset(true);
                    UIManager.Instance.Tips(new TipsInfo() { text = "已经免费补充状态" });
                } else {
                    PlayerController.Instance.data.goldCoin += 5;
                    UIManager.Instance.Tips(new TipsInfo() { text = "金币+5" });
                }
            }
        }
    }

    /// <summary>
    /// Tracks the last ready placement: readiness of any other placement sets it false.
    /// </summary>
    public void OnUnityAdsReady(string placementId) {
        // If the ready Placement is rewarded, activate the button: 
        if(placementId == myPlacementId) {
            isReady = true;
        } else {
            isReady = false;
        }
    }

    public void OnUnityAdsDidError(string message) {
    }

    public void OnUnityAdsDidStart(string placementId) {
        // Optional actions to take when the end-users triggers an ad.
    }

}
