/*
 * On each enable, writes the active weekly mission onto the button text as a one-based number:
 * index 0 shows "1".
 */
using UnityEngine;

public class SetNumberOnButtons : MonoBehaviour
{
	private const string MissionIndexTextIdentifier = "MissionDisplay";

	public ScalableText MissionButton;

	private void OnEnable()
	{
		this.getNumbers();
	}

	private void getNumbers()
	{
		int num = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex + 1;
		this.MissionButton.Text = num.ToString();
	}
}
