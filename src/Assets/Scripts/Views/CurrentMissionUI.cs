/*
 * Shows the active weekly mission during a mission game. Start hides the object outside mission
 * mode or when there is no active mission. Otherwise it fills in the description, icon and
 * not-completed graphics and subscribes to mission completion. Update refreshes the progress text
 * every frame, and a completion event redraws the panel as completed, plays audio and
 * unsubscribes.
 */
using UnityEngine;
using System.Collections;

public class CurrentMissionUI : BasicInputReceiver {
	public float setupDelay = 1.0f;

	public ScalableText progressText;
	public GameObject[] graphicsCompleted;
	public GameObject[] graphicsNotCompleted;

	public Transform missionIconPosition;
	public ScalableText descText;

	public AudioClip missionCompletedAudio;

	protected override void Start() {
		if (GameController.CurrentGameMode != GameController.GameMode.Mission) {
			gameObject.SetActive(false);
			return;
		}
		// Base start-up runs only when the panel stays visible.
		base.Start();
		var weekly = Singleton<GameState>.Instance.CurrentWeeklyMissions;
		Mission m = weekly == null ? null : weekly.CurrentActiveMission;
		if (m == null) {
			// Deactivate everything
			gameObject.SetActive(false);
			return;
		}

		Setup(m, false);

		// Removing first keeps MissionCompleted from being subscribed twice.
		Singleton<GameState>.Instance.CurrentWeeklyMissions.MissionCompletedListeners -= MissionCompleted;
		Singleton<GameState>.Instance.CurrentWeeklyMissions.MissionCompletedListeners += MissionCompleted;
	}

	protected void Setup(Mission m, bool completed) {
		// StartCoroutine runs the sequence up to its single yield at once, so all of the setup is
		// finished when this returns.
		StartCoroutine(SetupSequence(m, completed));
	}

	protected IEnumerator SetupSequence(Mission m, bool completed) {
		descText.Text = m.Description;

		string iconName = Singleton<GameState>.Instance.ConfigurationData.GetIconNameForMissionEvent(m.MissionEventId);
		Icon icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon(iconName);
		icon.transform.localPosition = Vector3.zero;
		// The new icon is placed at zero and then moved under missionIconPosition by the helper.
		UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(missionIconPosition, icon.transform);
		
		// Set graphics
		foreach (var o in graphicsCompleted) {
			o.SetActive(completed);
		}

		foreach (var notCompletedObject in graphicsNotCompleted) {
			notCompletedObject.SetActive(!completed);
		}

		if (completed)
			UtilityFunctions.OptionalPlayAudio(missionCompletedAudio, false, 1.0f);

		yield return null;
	}

	protected override void Update() {
		// Calculate progress text, show progress/maximum
		MissionManager weekly = Singleton<GameState>.Instance.CurrentWeeklyMissions;
		Mission m = weekly.CurrentActiveMission;
		if (m == null)
			return;
		progressText.Text = m.ProgressDescription;
	}

	void OnDestroy() {
		// Unsubscribes so completion events do not reach a destroyed panel.
		Singleton<GameState>.Instance.CurrentWeeklyMissions.MissionCompletedListeners -= MissionCompleted;
	}

	protected void MissionCompleted(Mission m) {
		Setup(m, true);
		// Only the first completion is shown; later events no longer reach this panel.
		Singleton<GameState>.Instance.CurrentWeeklyMissions.MissionCompletedListeners -= MissionCompleted;
	}
}
