/*
 * Deactivates its own GameObject each time it is enabled, so the button never stays shown.
 */
using UnityEngine;

public class SendScoreToTwitter : GrayOnDisableButton
{
	public PlayerBestScoreSnapshot snapshot;

	protected override void OnEnable()
	{
		base.gameObject.SetActive(false);
	}
}
