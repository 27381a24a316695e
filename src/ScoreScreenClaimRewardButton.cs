/*
 * Result-screen button that plays its show and hide clips as coroutines and labels itself with a
 * reward's amount and type icon; callers can yield on Show or Hide to wait for the clip.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Button claiming the reward of a completed mission on the result screen. It shows the reward on itself.
/// </summary>
public class ScoreScreenClaimRewardButton : BasicUIButton
{
	public Animation animationTarget;
	public AnimationClip showAnimation;
	public AnimationClip hideAnimation;
	public ScalableText rewardAmountText;
	public GameObject coinIcon;
	public GameObject gemIcon;
	public GameObject cardIcon;

	public IEnumerator Show()
	{
		gameObject.SetActive(true);
		if (animationTarget != null && showAnimation != null)
		{
			animationTarget.Play(showAnimation.name);
			yield return StartCoroutine(animationTarget.WaitforAnimationToFinish(showAnimation.name));
		}
	}

	public IEnumerator Hide()
	{
		// Input is off while the hide clip plays and is turned back on before deactivation, so the
		// button takes clicks again when it is next shown.
		InputEnabled = false;
		if (animationTarget != null && hideAnimation != null)
		{
			animationTarget.Play(hideAnimation.name);
			yield return StartCoroutine(animationTarget.WaitforAnimationToFinish(hideAnimation.name));
		}
		InputEnabled = true;
		gameObject.SetActive(false);
	}

	public void ShowReward(Reward reward)
	{
		if (reward == null)
		{
			rewardAmountText.Text = string.Empty;
			return;
		}

		bool cards = reward.Type == ResourceType.cards;
		// Card rewards show how many identifiers they hold instead of Amount, e.g. three card ids
		// show "3"; with no identifiers, Amount is shown.
		rewardAmountText.Text = (cards && reward.Identifiers != null ? reward.Identifiers.Count : reward.Amount).ToString("N0");
		coinIcon.SetActive(reward.Type == ResourceType.COINS);
		gemIcon.SetActive(reward.Type == ResourceType.GEMS);
		cardIcon.SetActive(cards);
	}
}
