/*
 * An empty component that holds no fields and handles no events.
 */
using UnityEngine;
using Prime31;


public class IAPIosEventListener : MonoBehaviour {

}
