/// <summary>
/// Basic input is the game objects capable of managing input. InputReceivers such as clickable objects and menus can register with the input objects.
/// </summary>

using JetBrains.Annotations;
using UnityEngine;
using System.Collections.Generic;

public class BasicInput : MonoBehaviour, IInputReceiver
{
    [UsedImplicitly][SerializeField] protected List<IInputReceiver> InputReceivers = new List<IInputReceiver>();
    private IInputReceiver cancelInputElement;

    /// <summary>
    /// Main update method.
    /// Handles registered input receivers and delegates input events to them.
    /// 
    /// Must be called manually in child elements.
    /// Should be called from Awake() at the latest.
    /// </summary>
    protected virtual void Update()
    {
        foreach (IInputReceiver receiver in InputReceivers)
        {
            if (UtilityFunctions.IsReferenceNull(receiver) || !receiver.InputEnabled)
            {
                continue;
            }

            if (receiver.HasActiveChild)
            {
                receiver.OnHoldClick(receiver.lastClickPosition, receiver.lastClickRay);
            }
        }
    }

    public void RegisterIInputReceiver(IInputReceiver receiver)
    {
        if (!InputReceivers.Contains(receiver))
        {
            InputReceivers.Add(receiver);
        }
    }

    public void UnregisterIInputReceiver(IInputReceiver receiver)
    {
        InputReceivers.Remove(receiver);
    }

    public float Depth { get; set; }
    public bool InputEnabled { get; set; }
    public bool HasActiveChild { get; }
    public Vector2 lastClickPosition { get; set; }
    public Ray lastClickRay { get; set; }
    public void OnStartClick(bool clickStarted, Vector2 position, Ray ray){}
    public void OnHoldClick(Vector2 position, Ray ray){}
    public void OnEndClick(bool hit, Vector2 position, Ray ray){}
    public void OnMouseWheel(Ray ray, Vector2 position, float delta){}
    public bool HitTest(Ray ray)
    {
        return true;
    }

    public void CancelInput(Vector2 position, Ray ray)
    {
        cancelInputElement.CancelInput(position, ray);
    }
}
