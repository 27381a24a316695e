/*
 * Trigger at the end of the fever area that tells FeverController the player left, once per
 * enable.
 */
using UnityEngine;

public class FeverEndPart : MonoBehaviour
{
	private bool collided;

	protected void OnEnable()
	{
		// Reset on each enable so a re-enabled part can fire again.
		collided = false;
	}

	private void OnTriggerEnter(Collider coll)
	{
		if(collided)
		{
			return;
		}

		PlayerCharacter player = coll.GetComponent<PlayerCharacter>();
		if (player == null)
		{
			return;
		}

		collided = true;
		SceneSingleton<FeverController>.Instance.LeftTheFeverArea();
	} 
}
