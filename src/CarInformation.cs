/*
 * Holds one car's menu data: its id, the ads needed to unlock it and its UI elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarInformation : MonoBehaviour
{
    public int ID;
    public int AdsNeededToUnlock;
    public Image SelectionBox;
    public GameObject SelectionButton;
    public GameObject LockedText;

}
