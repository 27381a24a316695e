using System;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 
/// Handling of input is not done within here. e.g. within such a receiver class. Only data storage and communication
/// 
/// Stuff like "hover" and "state switch" are implemented in here, but properties like "z-order" etc. are not.
/// 
/// </summary>
public class BasicUIButton : BasicInputReceiver
{
    public UIButtonAppearance buttonAppearance;

    #region Public Variables

    private bool isTouchActive;

    private bool lastActiveState;
    #endregion

    #region Private Variables
    // Buffered property so that it is displayed in the inspector!
    private bool stateActive;
    #endregion

    public float Delay;
    
    #region Public Properties
    public virtual bool XDragEnabledAndButtonsCanBeClicked
    {
        get { return XInputEnabled; }
        set { XInputEnabled = value; }
    }

    /// <summary>
    /// Setter for the input enabled state of a button
    /// </summary>
    public virtual bool XInputEnabled
    {
        get { return InputEnabled; }
        set
        {
            InputEnabled = value;
        }
    }

    public virtual bool StateActive
    {
        get { return stateActive; }
        set
        {
            stateActive = value;
            BroadcastActiveState();
        }
    }
    #endregion

    #region Protected Methods
    protected virtual void Awake()
    {
        StateActive = false;
    }

    /// <summary>
    /// update button state. override and call recursively to change appearance etc.
    /// </summary>
    protected override void Update()
    {
        if (lastActiveState != StateActive && StateActive)
        {
            if (buttonAppearance != null)
                buttonAppearance.SelectAction();
        }

        if (!isTouchActive)
        {
            lastActiveState = StateActive;
            StateActive = false;
        }

        isTouchActive = false;

        base.Update();
    }
    #endregion

    #region Private Methods
    private void BroadcastActiveState()
    {
        if(HasActiveChild)
            return;

        ChangeAppearance(StateActive);
    }

    protected virtual void ChangeAppearance(bool state)
    {
        if(buttonAppearance != null)
            buttonAppearance.ApplyAppearance(state);
    }
    

    public override void OnHoldClick(Vector2 position, Ray ray)
    {
        base.OnHoldClick(position, ray);
        isTouchActive = true;
    }

    protected override void Clicked()
    {
        ClickButton(true);
    }

    /// <summary>
    /// Does what clicking the button does. Also used to click the button from code, e.g. in tutorials.
    /// </summary>
    public virtual void ClickButton(bool notifyListeners = true)
    {
        if (notifyListeners)
            NotifyInputReceiverClickedListeners();
    }
    #endregion
}
