/*
 * Extends the animation toggle so a NotificationIndicator on the same object follows the toggle
 * state. The indicator is refreshed on every enable and toggle; it shows itself while untoggled
 * and shows its children while toggled.
 */
using UnityEngine;

public class ToggleAnimationsAndIndicatorsButton : AnimationToggleButton
{
    protected NotificationIndicator indicatorRoot;

    protected override void OnEnable()
    {
        base.OnEnable();

        if(indicatorRoot == null)
        {
            // Looked up on the first enable and kept for later ones.
            indicatorRoot = GetComponent<NotificationIndicator>();
        }

        SetupIndicator();
    }

    public override void SetToggled(bool val, System.Action animationPlayedCallback = null)
    {
        base.SetToggled(val, animationPlayedCallback);

        SetupIndicator();
    }

    private void SetupIndicator()
    {
        if(indicatorRoot == null)
        {
            return;
        }

        indicatorRoot.RefreshNotificationCount(true);
        indicatorRoot.TryShowSelf(!toggled);
        indicatorRoot.ShowChildren(toggled);
    }
}
