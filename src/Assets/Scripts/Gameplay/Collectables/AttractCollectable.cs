/*
 * Pulls collectables that enter this object's trigger toward its position and collects them for
 * the scene's player once they are close enough. OnTriggerEnter and OnTriggerExit keep a set of
 * candidates, and CollectLoop, which must run as a coroutine while Attract is true, moves every
 * enabled candidate a fixed step per physics tick. Finished items go into a separate buffer and
 * leave the set only after the loop, because a HashSet cannot be changed while it is being
 * enumerated. When Attract turns false the loop ends and AttractStopped is invoked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttractCollectable : MonoBehaviour {
	#region serializable data
	// When a new resource comes in the trigger area of this components attached to the player,
	// they will be pulled towards this player, until they are collected.
	public float pullForce = 0.7f;
	public float distanceToCollect = 0.5f;
	#endregion

	#region public properties 
	public bool Attract { get; set; }
    public System.Func<Collectable, bool> CollectableFilter { get; set; }
	public System.Action AttractStopped { get; set; }
	#endregion

	protected HashSet<Collectable> resourcesToAttract = new HashSet<Collectable>();
	protected List<Collectable> toRemove = new List<Collectable>();

	#region MonoBehaviour's
	protected void OnTriggerEnter(Collider coll) {
		var res = coll.GetComponent<Collectable>();
		// Admission is checked only on entry, so an item that entered while Attract was false or
		// the filter rejected it stays out even if those conditions change later while it remains
		// inside.
		if(res == null || res.AlreadyCollected || !Attract || (CollectableFilter != null && !CollectableFilter(res))) {
			return;
		}
		resourcesToAttract.Add(res);
	}

	protected void OnTriggerExit(Collider coll) {
		var res = coll.GetComponent<Collectable>();
		if(res == null) {
			return;
		}

		if(resourcesToAttract.Contains(res)) {
			resourcesToAttract.Remove(res);
		}
	}
	#endregion

	public IEnumerator CollectLoop() {
		while(Attract) {
			var goal = transform.position;

			// Comparing squared lengths avoids a square root; the default 0.5 gives 0.25.
			var distanceTocollectSqr = distanceToCollect * distanceToCollect;
			var pl = SceneSingletonRequireExisting<IngameController>.Instance.Player;
			
			foreach(var collectableResource in resourcesToAttract) {
				if(collectableResource.AlreadyCollected) {
					toRemove.Add(collectableResource);
					continue;
				}

				// Disabled items stay in the set and resume moving once they are enabled again.
				if(!collectableResource.CollectableEnabled) {
					continue;
				}

				// The step has a constant length of pullForce regardless of distance. With 0.7, an
				// item 2 units away ends successive steps at 1.3, 0.6 and then 0.1, which is
				// inside the default 0.5 radius, so it is collected.
				var move = (goal - collectableResource.transform.position).normalized * pullForce;
				collectableResource.transform.position += move;

				if((collectableResource.transform.position - transform.position).sqrMagnitude <= distanceTocollectSqr) {
					// The item is dropped from the set whether or not Collect reports success.
					collectableResource.Collect(pl);
					toRemove.Add(collectableResource);
				}
			}

			foreach(var collectableResource in toRemove) {
				resourcesToAttract.Remove(collectableResource);
			}
			toRemove.Clear();
			// Waiting for the physics step ties the pull speed to the fixed timestep rather than
			// to the frame rate.
			yield return new WaitForFixedUpdate();
		}
		if(AttractStopped != null) {
			AttractStopped();
		}
	}
}
