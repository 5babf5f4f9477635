/*
 * When a collider whose tag is listed in Tags enters the trigger, every object in explosion is
 * activated.
 */
using UnityEngine;

public class BarrelsExplode : MonoBehaviour {
    public GameObject[] explosion;
    public string[] Tags;
    public void OnTriggerEnter(Collider other)
    {
        // If Tags is empty, nothing is ever activated.
        foreach (string tag in Tags)
        {
            if (other.gameObject.tag == tag)
            {
                for (int i = 0; i < explosion.Length; i++)
                {
                    explosion[i].SetActive(true);
                }
            }
        }
    }
}
