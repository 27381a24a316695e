using System.Collections;
using UnityEngine;

/// <summary>
/// Opening of the first run tutorial: shows its visuals for a while, then lets the run begin.
/// </summary>
public class TutorialCardSequence : MonoBehaviour
{
	public GameObject[] sequenceVisuals;
	public float showDuration = 2f;

	public void StartSequence(IngameTutorialManager manager)
	{
		gameObject.SetActive(true);
		StartCoroutine(Sequence(manager));
	}

	private IEnumerator Sequence(IngameTutorialManager manager)
	{
		SetVisualsActive(true);

		yield return new WaitForSeconds(showDuration);

		SetVisualsActive(false);
		manager.BeginningSequenceDone();
	}

	private void SetVisualsActive(bool active)
	{
		foreach (GameObject visual in sequenceVisuals)
		{
			visual.SetActive(active);
		}
	}
}
