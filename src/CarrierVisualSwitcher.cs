using UnityEngine;

/// <summary>
/// Switches the look of the carrier bird between its boost visuals and its fever visuals.
/// </summary>
public class CarrierVisualSwitcher : MonoBehaviour
{
	public GameObject[] boostBirdVisuals;
	public GameObject[] feverBirdVisuals;

	public bool ShowingFeverVisuals { get; private set; }

	public void ChangeBirdVisuals(bool fever)
	{
		ShowingFeverVisuals = fever;

		foreach (GameObject visuals in boostBirdVisuals)
		{
			visuals.SetActive(!fever);
		}
		foreach (GameObject visuals in feverBirdVisuals)
		{
			visuals.SetActive(fever);
		}
	}
}
