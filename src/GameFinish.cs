/*
 * When a collider tagged Player leaves this trigger, the level is reported finished to the
 * InGameController and the trigger deactivates itself, so it fires once.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class GameFinish : MonoBehaviour {
	
	
	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
            Debug.Log("Lanrazo ");
           
            GameObject.Find("GameController").GetComponent<InGameController>().GameFinished();

            gameObject.SetActive(false);
			
		}
		else {
            Debug.Log("NotLanrazo");

        }

    }
	

}
