/*
 * Holds two private arrays of store product identifiers, one of Android SKUs and one of iOS
 * product IDs.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour {
	
	private string[] androidSkus = new string[]
	{
		"com.prime31.testproduct",
		"android.test.purchased",
		"android.test.purchased2",
		"com.prime31.managedproduct",
		"com.prime31.testsubscription"
	};
	
	private string[] iosProductIds = new string[]
	{
		"anotherProduct",
		"tt",
		"testProduct",
		"sevenDays",
		"oneMonthSubsciber",
		
	};
}
