/*
 * Each click start goes to both the inherited camera mover and the world input handler. Hold and
 * release reach the world handler only while neither panning nor pinching is active.
 */
using UnityEngine;

public class PanningAndWorldSelectionController : PinchingAndPanningCameraMover
{
    public WorldInputHandler worldObjectInputHandler;

    public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
    {
        base.OnStartClick(clickStarted, position, ray);
        worldObjectInputHandler.OnStartClick(clickStarted, position);
    }

    public override void OnHoldClick(Vector2 position, Ray ray)
    {
        base.OnHoldClick(position, ray);

        if (!isPanning && !pinchingEnabled)
        {
            worldObjectInputHandler.OnHoldClick(position);
        }
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        // The flags are read before the base end handler runs, and a release must also be a hit to
        // count as a world selection.
        if (!isPanning && hit && !pinchingEnabled)
        {
            worldObjectInputHandler.OnEndClick(hit, position);
        }
        base.OnEndClick(hit, position, ray);
    }
}
