/*
 * A Flyer that raises a game event if it despawns while its collectable exists and has not been
 * collected.
 */
using UnityEngine;

public class GemBubble : Flyer
{
    public override void Despawned()
    {
        if(collectable != null && !collectable.AlreadyCollected)
        {
            EventController.Instance.EventOccurred(GameEvent.BubbleKilledWithoutGemCollected);
        }
        // The event is raised before base.Despawned runs.
        base.Despawned();
    }
}
