/*
 * While enabled, LevelUpView subscribes Refresh to GameController.GameStateListeners, and it also
 * calls Refresh once in Start. LevelUpButton adds only price text and a sound field to
 * BasicUIButton.
 */
using UnityEngine;

public class LevelUpView : BasicInputReceiver
{
	public ScalableText currentPowerupDuration;
	public ScalableText currentDiamondExtra;

	public ScalableText nextLevelPowerupDuration;
	public ScalableText nextLevelDiamondExtra;

	public LevelUpButton levelUpButton;

	protected override void Start()
	{
		base.Start();

		Refresh();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Removing first avoids a second subscription if OnEnable runs again.
		Singleton<GameController>.Instance.GameStateListeners -= Refresh;

		Singleton<GameController>.Instance.GameStateListeners += Refresh;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		Singleton<GameController>.Instance.GameStateListeners -= Refresh;
	}

	public void Refresh()
	{
	}
}

public class LevelUpButton : BasicUIButton
{
	public ScalableText priceText;

	public AudioClip levelUpSound;
}
