/*
 * Turns Unity touch input into per-finger press, hold and release calls on the registered
 * receivers. Awake picks a camera (its own, else the main camera) and builds one InputHandler for
 * each finger ID from 0 to 9. Update then routes each touch's phase to the handler keyed by its
 * fingerId and uses activeHandlers to track which fingers have started. Finally it runs the base
 * update, so receivers with an active child get their hold call. TVGetKey drives handler 0 from a
 * key source instead of a touch, and GetClosestSphereHit is a separate sphere-cast query on the
 * same camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralInput : BasicInput
{
    /// <summary>
    /// Layers whose clickables register with this input when they find it among their parents; -1
    /// (Everything) accepts every layer.
    /// </summary>
    public LayerMask clickableMask;
    protected bool inputBegun;
    /// <summary>
    /// Keyed by touch fingerId; a finger ID with no entry is never started.
    /// </summary>
    protected readonly Dictionary<int, InputHandler> inputHandlers = new Dictionary<int, InputHandler>();
    /// <summary>
    /// Finger IDs whose Start was accepted and whose end has not arrived yet; maximumTouches limits
    /// its size.
    /// </summary>
    protected readonly HashSet<int> activeHandlers = new HashSet<int>();

    /// <summary>
    /// A fifth simultaneous touch is ignored for its whole life: its Began is dropped, so it never
    /// enters activeHandlers, and its moves and its end are skipped.
    /// </summary>
    protected int maximumTouches = 4;

    public Camera InputCamera { get; set; }
    
    /// <summary>
    /// Must run before the first Update, which uses InputCamera for every ray.
    /// </summary>
    protected virtual void Awake()
    {
        InputCamera = GetComponent<Camera>();

        if (InputCamera == null)
        {
            InputCamera = Camera.main;
        }

        InitializeInputHandlers();
    }

    protected virtual void InitializeInputHandlers()
    {
        // NOTE: This is a code smell. The number of fingers should never be hardcoded like this.
        for (int fingerID = 0; fingerID < 10; fingerID++)
        {
            AddInputHandlerForFingerID(fingerID, GetDefaultInputHandler());
        }
    }

    protected virtual void AddInputHandlerForFingerID(int id, InputHandler handler)
    {
        // Dictionary.Add throws if the ID already has a handler, so a subclass replacing one must
        // remove it first.
        inputHandlers.Add(id, handler);
    }

    protected virtual void RemoveInputHandlerForFingerID(int id)
    {
        inputHandlers.Remove(id);
    }

    protected virtual InputHandler GetDefaultInputHandler()
    {
        return new InputHandler();
    }
    
    protected override void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            Ray ray = InputCamera.ScreenPointToRay(touch.position);

            // Touches outside the camera's viewport are skipped, except Ended and Canceled, so a
            // finger that slides off the view still finishes its press.
            if (!IsPointInCamera(touch.position) && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) continue;

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (inputHandlers.ContainsKey(touch.fingerId))
                    {
                        if (!UtilityFunctions.IsReferenceNull(inputHandlers[touch.fingerId]))
                        {
                            // Only allow a certain number of simultaneous touches. 
                            if (activeHandlers.Count < maximumTouches)
                            {
                                // clickStarted is true here; the handler picks the nearest
                                // receiver hit by the ray.
                                inputHandlers[touch.fingerId].Start(InputReceivers, true, ray, touch.position);
                                activeHandlers.Add(touch.fingerId);
                            }
                        }
                    }
                    break;
                case TouchPhase.Stationary:
                case TouchPhase.Moved:
                    {
                        // Only fingers that were accepted at Began get hold updates.
                        if (activeHandlers.Contains(touch.fingerId) &&
                            inputHandlers.ContainsKey(touch.fingerId))
                        {
                            if (!UtilityFunctions.IsReferenceNull(inputHandlers[touch.fingerId]))
                            {
                                inputHandlers[touch.fingerId].Update(InputReceivers, ray, touch.position);
                            }
                        }
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    if (activeHandlers.Contains(touch.fingerId))
                    {
                        if (inputHandlers.ContainsKey(touch.fingerId))
                        {
                            if (!UtilityFunctions.IsReferenceNull(inputHandlers[touch.fingerId]))
                            {
                                inputHandlers[touch.fingerId].End(ray, touch.position);
                            }
                        }
                        // Removed even when the handler is missing, which frees a slot under
                        // maximumTouches.
                        activeHandlers.Remove(touch.fingerId);
                    }
                    break;
            }
        }

        // Runs after the touches, so receivers with an active child get OnHoldClick with their
        // last stored click position and ray.
        base.Update();
    }
    
    /// <summary>
    /// type -1 starts, 0 updates and 1 ends a press on handler 0, the same handler finger ID 0
    /// uses; other values do nothing. This path never touches activeHandlers, so it neither counts
    /// toward maximumTouches nor is limited by it.
    /// </summary>
    public void TVGetKey(int type)
    {
        Vector3 fingerPosition = KeyEventReceiver.Instance.fingerScreenPosition;
        Ray ray = InputCamera.ScreenPointToRay(fingerPosition);

        if (type == -1)
        {
            inputHandlers[0].Start(InputReceivers, true, ray, fingerPosition);
        }
        else if (type == 1)
        {
            inputHandlers[0].End(ray, fingerPosition);
        }
        else if (type == 0)
        {
            inputHandlers[0].Update(InputReceivers, ray, fingerPosition);
        }
    }

    public Touch[] GetTouches()
    {
        return Input.touches;
    }

    private bool IsPointInCamera(Vector2 inputPosition)
    {
        // We transform to ViewportPoint to see if we're inbound.
        Vector3 viewportPosition = InputCamera.ScreenToViewportPoint(inputPosition);

        // Viewport coordinates span 0 to 1 over the camera's rect. For a camera that draws only
        // the left half of the screen, a point in the right half maps to x above 1 and is
        // rejected; points on the edges count as inside.
        if (viewportPosition.x < 0 || viewportPosition.y < 0 || viewportPosition.x > 1 || viewportPosition.y > 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Casts a sphere of the given radius along the screen ray with no distance limit and returns
    /// the hit nearest to the near-plane point; with no hits it returns a default RaycastHit whose
    /// collider is null.
    /// </summary>
    public RaycastHit GetClosestSphereHit(Vector2 position, float radius, LayerMask mask)
    {
        // This is not really used as object invariant and only here to properly order hits
        Vector3 comparePos = InputCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, InputCamera.nearClipPlane));

        Ray ray = InputCamera.ScreenPointToRay(position);

        RaycastHit[] results = Physics.SphereCastAll(ray, radius, float.PositiveInfinity, mask);

        RaycastHit result = new RaycastHit();
        float closestDistId = float.PositiveInfinity;

        foreach (RaycastHit hit in results)
        {
            // Squared distance is enough for ordering and avoids a square root.
            float distance = (comparePos - hit.point).sqrMagnitude;

            if (distance < closestDistId)
            {
                closestDistId = distance;
                result = hit;
            }
        }

        return result;
    }
}
