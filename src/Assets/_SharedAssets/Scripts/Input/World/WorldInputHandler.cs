/*
 * Turns screen positions from the start, hold and end click calls into rays from worldCamera and
 * passes them to one shared InputHandler. Start and hold go either to a single overriding
 * receiver, when one is set, or to every registered receiver in InputReceivers. The override is
 * kept in a one-element array so it can be passed where the receiver collection is expected.
 * Without a camera, all three calls return without reaching the handler.
 */
using UnityEngine;

/// <summary>
/// Requests input from world input receivers.
/// </summary>
public class WorldInputHandler : BasicInput {

    public Camera worldCamera;

    protected readonly InputHandler inputHandler = new InputHandler();
    /// <summary>
    /// Slot 0 holds the current override; null there means the normal receivers are used.
    /// </summary>
    protected IInputReceiver[] overridingReceiver = new IInputReceiver[1];

    public virtual void SetOverridingReceiver(IInputReceiver receiver) {
        overridingReceiver[0] = receiver;
    }

    /// <summary>
    /// Clears the slot only if the caller is the current override, so a receiver releasing late
    /// cannot clear an override another receiver has since claimed.
    /// </summary>
    public virtual void UnsetOverridingReceiver(IInputReceiver receiver) {
        if(overridingReceiver[0] == receiver) {
            SetOverridingReceiver(null);
        }
    }

    public virtual void OnStartClick(bool clickStarted, Vector2 position) {
        // With no camera no ray can be built, so the click is dropped and inputHandler never sees
        // this start.
        if(worldCamera == null) { return; }
        Ray targetRay = worldCamera.ScreenPointToRay(position);
        if(overridingReceiver[0] != null) {
            // The override gets the click on its own, even when other registered receivers lie
            // under the ray.
            inputHandler.Start(overridingReceiver, clickStarted, targetRay, position);
        } else {
            inputHandler.Start(InputReceivers, clickStarted, targetRay, position);
        }
    }

    public virtual void OnHoldClick(Vector2 position) {
        if(worldCamera == null) { return; }
        Ray targetRay = worldCamera.ScreenPointToRay(position);
        if(overridingReceiver[0] != null) {
            inputHandler.Update(overridingReceiver, targetRay, position);
        } else {
            inputHandler.Update(InputReceivers, targetRay, position);
        }
    }

    /// <summary>
    /// End takes only the ray and position, so the receiver chosen at Start is not passed again
    /// here.
    /// </summary>
    public virtual void OnEndClick(bool hit, Vector2 position) {
        if(worldCamera == null) { return; }
        Ray targetRay = worldCamera.ScreenPointToRay(position);
        if(overridingReceiver[0] != null) {
            inputHandler.End(targetRay, position);
        } else {
            inputHandler.End(targetRay, position);
        }
    }

}
