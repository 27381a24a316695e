/*
 * A button that, after base click handling, shows hud only outside Mission mode and hides and
 * shows its object lists without animation. It then plays each configured clip on its Animation by
 * clip name. The pairs are a private serialized array, so they are filled in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

public class ChangeVisibleObjectsWithAnimation : GrayOnDisableButton
{
	public GameObject[] hideWithoutAnimationObjects;
	public GameObject[] showWithoutAnimationObjects;

	public GameObject hud;

	[UsedImplicitly]
	[SerializeField]
	private AnimationTargetAnimationClipPair[] animationTargetAnimationClipPairs;

	[System.Serializable]
	private class AnimationTargetAnimationClipPair
	{
		[UsedImplicitly]
		public Animation animationTarget;

		[UsedImplicitly]
		public AnimationClip animationClip;
	}

	public override void ClickButton(bool notifyListeners)
	{
		base.ClickButton(notifyListeners);

		if (hud != null)
		{
			// The HUD is hidden in Mission mode and shown in every other mode.
			hud.SetActive(GameController.CurrentGameMode != GameController.GameMode.Mission);
		}

		foreach (GameObject obj in hideWithoutAnimationObjects)
		{
			obj.SetActive(false);
		}

		// Null entries in the show list are skipped.
		foreach (GameObject obj in showWithoutAnimationObjects)
		{
			if (obj != null)
			{
				obj.SetActive(true);
			}
		}

		foreach (AnimationTargetAnimationClipPair animationTargetAnimationClipPair in animationTargetAnimationClipPairs)
		{
			// Pairs missing either the target or the clip are skipped.
			if (animationTargetAnimationClipPair.animationTarget != null && animationTargetAnimationClipPair.animationClip != null)
			{
				animationTargetAnimationClipPair.animationTarget.Play(animationTargetAnimationClipPair.animationClip.name);
			}
		}
	}
}
