/*
 * Activates the explosion object when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class Fireworks : MonoBehaviour {
    public GameObject explosion;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            explosion.SetActive(true);
        }

    }
}
