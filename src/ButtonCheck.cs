using UnityEngine;

public class ButtonCheck : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

		/// <summary>
		/// Public and parameterless, so each can be chosen as a UI Button's OnClick target.
		/// </summary>
		public void button1() {
			Debug.Log ("button1 Pressed");
		}

		public void button2() {
			Debug.Log ("button2 Pressed");
		}

		public void button3() {
			Debug.Log ("button3 Pressed");
		}

		public void button4() {
			Debug.Log ("button4 Pressed");
		}
}
