/*
 * Shows the mission-completed menu when a weekly mission finishes, unless the in-game tutorial
 * sequence is active. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class MissionCompletedListener : MonoBehaviour {


	public MissionCompletedMenu missionCompletedMenu;

	// Use this for initialization
	void Start () {
		var weeklyMissions = GameState.Instance.CurrentWeeklyMissions;
		weeklyMissions.MissionCompletedListeners += this.MissionCompleted;
	}

	void OnDestroy () {
		var weeklyMissions = GameState.Instance.CurrentWeeklyMissions;
		weeklyMissions.MissionCompletedListeners -= this.MissionCompleted;
	}

	private void MissionCompleted (Mission m) {
		var customSequenceManager = CustomSequenceManager.Instance;
		if (!customSequenceManager.IsCustomSequenceActive (typeof(IngameTutorialSequence).ToString ())) {
			var weeklyMissions = GameState.Instance.CurrentWeeklyMissions;
			// Unsubscribing here means the menu is shown at most once per listener. During the
			// tutorial the completion is ignored and the subscription stays.
			weeklyMissions.MissionCompletedListeners -= this.MissionCompleted;
			this.missionCompletedMenu.gameObject.SetActive (true);
		}
	}
}
