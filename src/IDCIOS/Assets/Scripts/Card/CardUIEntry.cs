using UnityEngine;

/// <summary>
/// A card shown in a card layout: it takes the input for the card and reports clicks on it.
/// The card's visuals and data are in the BasicCardInfo of the same object.
/// </summary>
public class CardUIEntry : BasicInputReceiver
{
	private BasicCardInfo info;

	public BasicCardInfo Info
	{
		get
		{
			if (info == null)
			{
				info = GetComponent<BasicCardInfo>();
				if (info == null)
				{
					info = GetComponentInChildren<BasicCardInfo>();
				}
			}
			return info;
		}
	}

	/// <summary>
	/// Shows the card again with the player's current level of it.
	/// </summary>
	public void RefreshCardInfo()
	{
		if (Info == null || Info.Definition == null)
		{
			return;
		}

		int level = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(Info.Definition.ID);
		Info.SetData(Info.Definition, level > 0 ? level : -1);
	}
}
