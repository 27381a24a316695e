/*
 * A world-space input receiver that looks up the handler on the object tagged
 * "WorldInputController", registers with it while enabled and unregisters when disabled. It can
 * also claim or release the handler's single override slot, so that it alone gets clicks.
 * Subclasses supply the real hit test and can use the ray-plane helper to find where a ray crosses
 * their own position.
 */
using UnityEngine;

/// <summary>
/// Receives input from world input handlers.
/// </summary>
public class WorldInputReceiver : BasicInputReceiver {

    /// <summary>
    /// Cached after the first successful lookup; while it is null, registration and override calls
    /// do nothing.
    /// </summary>
    private WorldInputHandler worldInputHandler;

    public virtual void SetAsOverridingReceiver(bool value) {
        if(worldInputHandler == null) return;
        if(value) {
            worldInputHandler.SetOverridingReceiver(this);
        } else {
            worldInputHandler.UnsetOverridingReceiver(this);
        }
    }

    protected override void OnEnable() {
        // The tag lookup runs only until a handler is found, so later enables reuse the cached
        // one.
        if(worldInputHandler == null) {
            GameObject worldController = GameObject.FindGameObjectWithTag("WorldInputController");
            if(worldController != null) {
                worldInputHandler = worldController.GetComponent<WorldInputHandler>();
            }
        }
        if(worldInputHandler != null) {
            worldInputHandler.RegisterIInputReceiver(this);
            inputParent = worldInputHandler;
        }
    }

    protected override void OnDisable() {
        if(worldInputHandler != null) {
            worldInputHandler.UnregisterIInputReceiver(this);
        }
    }

    /// <summary>
    /// Builds a plane through this object's position with the given normal and moves along the ray
    /// by the distance Raycast reports; the bool result is ignored, so a ray parallel to the plane
    /// gives distance 0 and returns the ray origin.
    /// </summary>
    protected Vector3 GetRaySelfPlaneIntersection(Vector3 planeNormal, Ray ray) {
        float time;
        Plane p = new Plane(planeNormal, transform.position);
        p.Raycast(ray, out time);
        return ray.origin + ray.direction * time;
    }

    // Tests whether the world ray has hit the object, needs overriding
    public override bool HitTest(Ray ray) {
        // The base version ignores the ray: any ray counts as a hit while the component and its
        // input are enabled.
        return enabled && InputEnabled;
    }

}
