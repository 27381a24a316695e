using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button showing an offer bundle while it is on offer. Clicking it buys the bundle.
/// </summary>
public class OpenOfferBundleDialog : BasicUIButton
{
	public OfferVisuals offerVisuals;

	protected OfferBundle offer;

	public void Show(bool show, OfferBundle offerToShow)
	{
		offer = offerToShow;
		gameObject.SetActive(show && offer != null);

		if (show && offerVisuals != null)
		{
			offerVisuals.ShowContents(offer);
		}
	}

	public override void ClickButton(bool notifyListeners)
	{
		base.ClickButton(notifyListeners);

		if (offer == null || offer.IsPurchased())
		{
			return;
		}

		InputEnabled = false;
		offer.PurchaseOfferBundle(OfferPurchased);
	}

	private void OfferPurchased(bool success, PurchaseType type, List<string> cards)
	{
		InputEnabled = true;

		if (!success)
		{
			return;
		}

		offer.PurchasedSuccessfully();
		Show(false, offer);
	}
}
