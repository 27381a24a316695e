/*
 * Activates a carrier offset from this object's start, waits until the player has moved a set
 * distance along x, then deactivates the carrier and destroys it once it reports inactive. The two
 * coroutines check again once per frame.
 */
using System.Collections;
using UnityEngine;

public class SpawnCarrierAtStart : MonoBehaviour
{
    public Carrier carrier;
    public float distanceToTravel = 10f;
    public Vector3 spawnOffset = new Vector3(20f, 0f, 0f);

    public void Start()
    {
        BoostablePlayerCharacter player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        transform.position += spawnOffset;
        carrier.Activate();
        // The distance is divided by distanceScale, so distanceToTravel 10 with distanceScale 2
        // waits for 5 units of x movement.
        StartCoroutine(WaitForCarrierToTravel(player, distanceToTravel / SceneSingletonRequireExisting<IngameController>.Instance.distanceScale));
    }

    protected IEnumerator WaitForCarrierToTravel(PlayerCharacter cha, float dist)
    {
        while (!carrier.IsBeingActive)
        {
            yield return null;
        }

        float startingX = cha.transform.position.x;
        // Abs lets movement in either x direction count toward the distance.
        while (Mathf.Abs(cha.transform.position.x - startingX) < dist)
        {
            yield return null;
        }

        carrier.Deactivate(false);
        StartCoroutine(WaitForCarrierToDisappear());
    }

    protected IEnumerator WaitForCarrierToDisappear()
    {
        while (carrier != null)
        {
            if (carrier.IsBeingActive)
            {
                yield return null;
            } else
            {
                Destroy(carrier.gameObject);
                yield break;
            }
        }
    }
}
