using UnityEngine;

/// <summary>
/// Shows the offer bundles of the main menu when the offer manager activates them.
/// </summary>
public class OfferVisualHandler : MonoBehaviour
{
	/// <summary>
	/// Mission index before which the first purchase offer is neither shown nor counted.
	/// </summary>
	public int FirstPurchaseOfferLevelGate = 6;

	public OpenOfferBundleDialog offerButton;

	private void OnEnable()
	{
		Singleton<GameController>.Instance.OfferManager.OfferListeners -= OfferActivated;
		Singleton<GameController>.Instance.OfferManager.OfferListeners += OfferActivated;
		Singleton<GameController>.Instance.OfferManager.TryToActivateOffers();
	}

	private void OnDisable()
	{
		Singleton<GameController>.Instance.OfferManager.OfferListeners -= OfferActivated;
	}

	private void OfferActivated(OfferBundle offer)
	{
		offerButton.Show(!offer.IsPurchased(), offer);
	}
}
