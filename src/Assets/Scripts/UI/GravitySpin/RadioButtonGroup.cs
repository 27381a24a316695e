/*
 * Keeps at most one toggle button selected. It listens to each member's toggle event and deselects
 * the previous selection when another member reports being selected.
 */
using UnityEngine;

public class RadioButtonGroup : MonoBehaviour
{
    public BasicUIToggleButton[] buttonsInRadioGroup;
    public bool findButtonsFromChildrenAtStartup;

    public bool allowSelfToggle;
    public bool selectFirstOnStartup;

    protected BasicUIToggleButton currentSelectedButton;
    protected bool initialized;

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        // Awake also calls this, so code that needs the group earlier can call it first without
        // setting up the members twice.
        if (initialized) return;

        initialized = true;

        foreach (BasicUIToggleButton tb in buttonsInRadioGroup)
        {
            AddButtonToGroup(tb);
            tb.AllowSelfToggle = allowSelfToggle;
        }

        if (findButtonsFromChildrenAtStartup)
        {
            BasicUIToggleButton[] childrenButtons = GetComponentsInChildren<BasicUIToggleButton>(true);

            foreach (BasicUIToggleButton tb in childrenButtons)
            {
                AddButtonToGroup(tb);
                tb.AllowSelfToggle = allowSelfToggle;
            }
        }

        // Uses only the first entry of the inspector array; buttons found among the children are
        // never chosen here.
        if (selectFirstOnStartup && buttonsInRadioGroup != null && buttonsInRadioGroup.Length > 0)
        {
            buttonsInRadioGroup[0].Toggle(true);
        }
    }

    public void AddButtonToGroup(BasicUIToggleButton tb)
    {
        // Removing first leaves exactly one subscription, even for a button that is both in the
        // array and among the children.
        tb.ButtonToggledListeners -= ButtonToggled;
        tb.ButtonToggledListeners += ButtonToggled;
    }

    public void RemoveButtonFromGroup(BasicUIToggleButton tb)
    {
        tb.ButtonToggledListeners -= ButtonToggled;
    }

    // Needs signature for listening to button toggles
    public void ButtonToggled(BasicUIToggleButton button, bool selected)
    {
        // Deselect events are ignored, including the one that Toggle(false) below produces.
        // Example: with A selected, B reporting selected calls A.Toggle(false) and makes B
        // current. Events arrive only after each button's Delay.
        if (selected)
        {
            if (currentSelectedButton == button)
            {
                if (allowSelfToggle)
                    return;

                currentSelectedButton.Toggle(true);
                return;
            }

            if (currentSelectedButton != null)
                currentSelectedButton.Toggle(false);

            currentSelectedButton = button;
        }
    }
}
