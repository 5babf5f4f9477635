/*
 * When a collider tagged Player enters, the level is reported lost to the InGameController, which
 * shows the lose popup and freezes time.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class KillerTrigger : MonoBehaviour {

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
            Debug.Log("Lanrazo ");
            
            GameObject.Find("GameController").GetComponent<InGameController>().PlayerLost();

        }
		else {
            Debug.Log("NotLanrazo");

        }

    }
}
