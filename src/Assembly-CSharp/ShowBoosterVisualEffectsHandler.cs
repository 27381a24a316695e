/*
 * Displays a preview of one card's booster at positionToShowBooster. Item-slot cards are shown
 * through the hero visuals handler; any other card instantiates a Booster from the booster
 * controller. ShowCard skips null or repeated cards, and Setup clears the previously instantiated
 * booster before showing the new one.
 */
using Boomlagoon.Monsu.Analytics;
using UnityEngine;

public class ShowBoosterVisualEffectsHandler : MonoBehaviour
{
    public HeroVisualsHandler heroVisualsHandler;
    public BoosterController boosterController;

    public Transform positionToShowBooster;

    protected CardDefinition definition;
    protected Booster activeBooster;

	protected virtual void Awake()
	{
        // Without a configured position, the booster is shown at this object's own transform.
        if(positionToShowBooster == null)
        {
            positionToShowBooster = transform;
        }
	}

    public void ShowCard(CardDefinition d)
    {
        if(d == null)
        {
            return;
        }

        // Comparing IDs means asking for the same card again keeps the current visuals instead of
        // rebuilding them.
        if(definition != null && definition.ID == d.ID)
        {
            return;
        }

        definition = d;

        Setup();
    }

    protected void Setup()
    {
        Clear();

        // The hero visuals object is active only while an item card is shown, so it is hidden when
        // switching to another slot.
        heroVisualsHandler.gameObject.SetActive(definition.Slot == CardDefinition.CardSlot.Item);
        if(definition.Slot == CardDefinition.CardSlot.Item)
        {
            heroVisualsHandler.ResetBoosterVisuals();
            heroVisualsHandler.SetVisualsPosition(positionToShowBooster);

            heroVisualsHandler.ShowBoosters(new[]{definition});
        }
        else
        {
            // A non-item booster is activated, woken with the display position's object, and shown
            // in the UI only if it reports being visible there; Clear undoes the UI part and
            // deactivates it.
            activeBooster = boosterController.InstantiateBoosterToTransform(definition.PrefabID, positionToShowBooster, null);

            activeBooster.gameObject.SetActive(true);
            activeBooster.WakeUp(positionToShowBooster.gameObject);

            if(activeBooster.IsBoosterVisibleInUI)
            {
                activeBooster.ShowInUI(positionToShowBooster);
            }
        }
    }

    protected void Clear()
    {
        if(activeBooster == null)
        {
            return;
        }

        if(activeBooster.IsBoosterVisibleInUI)
        {
            activeBooster.HideFromUI(positionToShowBooster);
        }

        activeBooster.Deactivate();
        activeBooster = null;
    }
}
