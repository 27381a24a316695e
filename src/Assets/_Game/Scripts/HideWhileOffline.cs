/*
 * Deactivates its GameObject on enable whenever the game mode is not Mission.
 */
using UnityEngine;

public class HideObjectOffline : MonoBehaviour
{
	void OnEnable()
	{
		if (GameController.CurrentGameMode != GameController.GameMode.Mission)
		{
			gameObject.SetActive(false);
		}
	}
}
