using UnityEngine;
using UnityEngine.UI;

public class KeysManager : MonoBehaviour
{
    public Text keysText;




    void Start()
    {

        AddKeys();
    }
    /// <summary>
    /// Shows the remaining keys; called after every change of them.
    /// </summary>
    public void AddKeys()
    {
        keysText.text = GlobalData.Instance.remainingKeys.ToString();
    }
}
