/*
 * Exposes the inspector-assigned default carrier as the current carrier.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class CarrierController : MonoBehaviour {
	
	public Carrier defaultCarrier;
	
	public Carrier GetCurrentCarrier()
	{
		return defaultCarrier;
	}
}
