/*
 * Declares an input target with a depth, an enable switch and hit testing by ray. Its click start,
 * hold, end, mouse wheel and cancel callbacks each receive a position and a ray.
 */
using UnityEngine;

public interface IInputReceiver
{
    float Depth { get; set; }

    bool InputEnabled { get; set; }

    bool HasActiveChild { get; }

    Vector2 lastClickPosition { get; }

    Ray lastClickRay { get; }

    bool HitTest(Ray ray);

    void OnStartClick(bool clickStarted, Vector2 position, Ray ray);

    void OnHoldClick(Vector2 position, Ray ray);

    void OnEndClick(bool hit, Vector2 position, Ray ray);

    void OnMouseWheel(Ray ray, Vector2 position, float delta);

    void CancelInput(Vector2 position, Ray ray);
}
