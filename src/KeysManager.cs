using UnityEngine;
using UnityEngine.UI;

public class KeysManager : MonoBehaviour
{




    void Start()
    {

        AddKeys();
    }
    /// <summary>
    /// The body is empty, so the many calls from other scripts have no effect.
    /// </summary>
    public void AddKeys()
    {
    }
}
