/*
 * On enable, shows missionObject only when the game mode is Mission.
 */
using UnityEngine;

public class ChangeObjectInMissionAndCompete : MonoBehaviour {
	public GameObject missionObject;

	void OnEnable() {
		missionObject.SetActive(GameController.CurrentGameMode == GameController.GameMode.Mission);
	}

}
