using System.Collections;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Basic UI toggle button. This is not toggled by touch, but is a switch state which needs a touch to change it.
/// This is mainly for the radio buttons inside the UI, or any other button which needs to stay active.
/// Can still run actions, but this is more an option setter.
/// </summary>
public partial class BasicUIToggleButton : BasicUIButton
{
    public delegate void ButtonToggled(BasicUIToggleButton button, bool selected);
    public event ButtonToggled ButtonToggledListeners;

    [UsedImplicitly][SerializeField] protected bool allowSelfToggle;
    [UsedImplicitly][SerializeField] protected bool toggleOnStart;

    protected override void Awake()
    {
        base.Awake();

        Toggle(toggleOnStart);
    }

    public virtual void Toggle(bool state)
    {
        if(state == StateActive && !AllowSelfToggle)
            return;

        StateActive = state;

        StartCoroutine(TriggerToggledAction(state, Delay));

        if(buttonAppearance == null)
            return;
        
        if(state)
            buttonAppearance.SelectAction();
        else
            buttonAppearance.DeselectAction();
    }

    /// <summary>
    /// Shows the toggled state and tells the listeners after the delay.
    /// </summary>
    protected IEnumerator TriggerToggledAction(bool state, float delay)
    {
        if(delay > 0)
            yield return new WaitForSeconds(delay);

        ToggleIndicator(state);

        if(ButtonToggledListeners != null)
            ButtonToggledListeners(this, state);
    }

    protected virtual void ToggleIndicator(bool val)
    {
        ChangeAppearance(val);
    }

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        if(AllowSelfToggle)
            ToggleToggled();
        else
            Toggle(true);
    }

    public void ToggleToggled()
    {
        Toggle(!StateActive);
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        base.OnEndClick(hit, position, ray);
    }

    /// <summary>
    /// Whether it is allowed to self-toggle or not. 
    /// This can be used to prevent the state from being toggled to false because of an external setting 
    /// which needs the radio group to stay active all of the time.
    /// </summary>
    public virtual bool AllowSelfToggle
    {
        get { return allowSelfToggle; }
        set
        {
            allowSelfToggle = value;
        }
    }
}
