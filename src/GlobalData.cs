using UnityEngine;

/// <summary>
/// The player's progress, saved in PlayerPrefs so that it outlasts a restart: the keys, the cars and
/// levels unlocked, and the ads watched towards each. Car 0 and level 0 are open from the start.
/// </summary>
public class GlobalData
{
    public static readonly GlobalData Instance = new GlobalData();
    public int currentSelectedLevel;

    public int remainingKeys
    {
        get { return PlayerPrefs.GetInt("remainingKeys"); }
        set { PlayerPrefs.SetInt("remainingKeys", value); }
    }

    public void SetUnlockedLevel(int id) { PlayerPrefs.SetInt("UnlockedLevel" + id, 1); }

    public bool IsLevelUnlocked(int id) { return id == 0 || PlayerPrefs.HasKey("UnlockedLevel" + id); }

    public void SetUnlockedCar(int id) { PlayerPrefs.SetInt("UnlockedCar" + id, 1); }

    public bool IsCarUnlocked(int id) { return id == 0 || PlayerPrefs.HasKey("UnlockedCar" + id); }

    public int GetWatchedAdsForLevel(int id) { return PlayerPrefs.GetInt("AdsForLevel" + id); }

    public void SetWatchedAdsForLevel(int id, int ads) { PlayerPrefs.SetInt("AdsForLevel" + id, ads); }

    public int GetWatchedAdsForCar(int id) { return PlayerPrefs.GetInt("AdsForCar" + id); }

    public void SetWatchedAdsForCar(int id, int ads) { PlayerPrefs.SetInt("AdsForCar" + id, ads); }
}
