using UnityEngine;

/// <summary>
/// Shows what an offer bundle contains, one text per reward.
/// </summary>
public class OfferVisuals : MonoBehaviour
{
	public ScalableText[] contentTexts;

	public void ShowContents(OfferBundle offer)
	{
		for (int i = 0; i < contentTexts.Length; i++)
		{
			bool hasReward = offer != null && offer.offerContents != null && i < offer.offerContents.contents.Count;
			contentTexts[i].gameObject.SetActive(hasReward);
			if (hasReward)
			{
				Reward reward = offer.offerContents.contents[i];
				contentTexts[i].Text = reward.Amount.ToString("N0") + " " + reward.Type;
			}
		}
	}
}
