/*
 * Randomize activates or deactivates the object with equal odds.
 */
using UnityEngine;

public class BasicRandomizer : Randomizer
{
    public override void Randomize()
    {
	    gameObject.SetActive(Random.Range(0f,10f) < 5f);
    }
}
