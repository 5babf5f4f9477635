using UnityEngine;

/// <summary>
/// Shows in the menu which cars and levels are open: a locked car its LockedText, an unlocked one its
/// SelectionButton, and each level's lock object while that level is locked.
/// </summary>
public class MenuNavigation : MonoBehaviour
{
    public CarInformation[] Cars;
    public GameObject[] LevelLocks;

    void Start()
    {
        CheckForCarsAndLevels();
    }

    public void CheckForCarsAndLevels()
    {
        foreach (CarInformation car in Cars)
        {
            car.LockedText.SetActive(!GlobalData.Instance.IsCarUnlocked(car.ID));
            car.SelectionButton.SetActive(GlobalData.Instance.IsCarUnlocked(car.ID));
        }
        for (int i = 0; i < LevelLocks.Length; i++)
        {
            LevelLocks[i].SetActive(!GlobalData.Instance.IsLevelUnlocked(i));
        }
    }
}
