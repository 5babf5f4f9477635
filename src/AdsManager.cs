/*
 * Requests rewarded videos for keys, car unlocks or level unlocks, first storing the reward kind
 * in static currencyType and the target id in a field. The matching Watched method must run after
 * its WatchAd call so that it reads the right id. It then adds one to that item's watched-ad count
 * in GlobalData, unlocks the item at its threshold and refreshes the menu.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {

    public enum CurrencyType { Keys, Cars, Levels }
    /// <summary>
    /// Static, so every AdsManager shares it and each WatchAd call overwrites it.
    /// </summary>
    public static CurrencyType currencyType;

    private int currentCarIdForWatchAd;
    private int currentLevelIdForWatchAd;
    public void WatchAdForKeys()
    {
        currencyType = CurrencyType.Keys;
        Debug.Log("remaining Kys =" + GlobalData.Instance.remainingKeys);
        // Below five keys an ad is requested; at five or more only the log line runs.
        if (GlobalData.Instance.remainingKeys < 5)
        {
            FyberManager._instance.RequestRewardedVideo();
        }
    }
    public void WatchAdForCarUnlock(int id)
    {
        currencyType = CurrencyType.Cars;
        currentCarIdForWatchAd = id;
        FyberManager._instance.RequestRewardedVideo();
    }
    public void WatchAdForLevelUnlock(int id)
    {
        currencyType = CurrencyType.Levels;
        currentLevelIdForWatchAd = id;
        FyberManager._instance.RequestRewardedVideo();
    }
    public void WatchedAdForLevelUnlockSuccessful()
    {
        // The level unlocks once five ads are watched.
        GlobalData.Instance.SetWatchedAdsForLevel(currentLevelIdForWatchAd, GlobalData.Instance.GetWatchedAdsForLevel(currentLevelIdForWatchAd)+1);
        if(GlobalData.Instance.GetWatchedAdsForLevel(currentLevelIdForWatchAd) >= 5)
        {
            Debug.Log("UnlockLevel");
            GlobalData.Instance.SetUnlockedLevel(currentLevelIdForWatchAd);
        }
        // Refreshes the menu so that a new unlock or count shows.
        gameObject.GetComponent<MenuNavigation>().CheckForCarsAndLevels();

    }

    public void WatchedAdForCarUnlock()
    {
        GlobalData.Instance.SetWatchedAdsForCar(currentCarIdForWatchAd, GlobalData.Instance.GetWatchedAdsForCar(currentCarIdForWatchAd)+1);
        // Equality, not >=: with AdsNeededToUnlock 3 the third ad unlocks the car, and later ads
        // raise the count without unlocking again.
        if (GlobalData.Instance.GetWatchedAdsForCar(currentCarIdForWatchAd) == gameObject.GetComponent<MenuNavigation>().Cars[currentCarIdForWatchAd].AdsNeededToUnlock)
        {
            GlobalData.Instance.SetUnlockedCar(currentCarIdForWatchAd);
        }
        gameObject.GetComponent<MenuNavigation>().CheckForCarsAndLevels();

    }

}
