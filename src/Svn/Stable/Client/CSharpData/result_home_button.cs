/*
 * Its Start and Update callbacks are empty, so it does nothing.
 */
using UnityEngine;

public class result_home_button : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
