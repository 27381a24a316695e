/*
 * A button that, after base click handling, hides every hideViews object and then shows every
 * showViews object. It plays animationToPlay on animationTarget by clip name only when both are
 * set.
 */
using JetBrains.Annotations;
using UnityEngine;

public class ChangeVisibleObject : GrayOnDisableButton
{
	public GameObject[] hideViews;
	public GameObject[] showViews;

	public Animation animationTarget;
	public AnimationClip animationToPlay;

	public override void ClickButton(bool notifyListeners)
	{
		base.ClickButton (notifyListeners);

		foreach (GameObject obj in hideViews)
		{
			obj.SetActive(false);
		}

		foreach (GameObject obj in showViews)
		{
			obj.SetActive(true);
		}

		if (animationTarget != null && animationToPlay != null)
		{
			animationTarget.Play(animationToPlay.name);
		}
	}
}
