/*
 * A click pauses the run and pushes the pause dialog. Update then watches the dialog's active
 * state and unpauses only after it has seen the dialog active and then inactive again.
 */
using UnityEngine;

/// <summary>
/// Pauses the run and opens the pause dialog. The run goes on when the dialog is closed.
/// </summary>
public class PauseButton : BasicUIButton
{
    public BasicPausedDialog pauseDialog;

    private bool pausedByButton;
    /// <summary>
    /// Without this flag, Update could see the dialog still inactive before it has been shown and
    /// unpause at once.
    /// </summary>
    private bool dialogWasShown;

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        IngameController ingame = SceneSingletonRequireExisting<IngameController>.Instance;
        // If the run is already paused, this button leaves both pausing and resuming to whatever
        // paused it.
        if (ingame.Paused)
        {
            return;
        }

        pausedByButton = true;
        dialogWasShown = false;
        ingame.Paused = true;
        ingame.dialogManager.PushDialog(pauseDialog);
    }

    protected override void Update()
    {
        base.Update();

        if (!pausedByButton)
        {
            return;
        }

        if (pauseDialog.gameObject.activeSelf)
        {
            dialogWasShown = true;
        }
        else if (dialogWasShown)
        {
            pausedByButton = false;
            SceneSingletonRequireExisting<IngameController>.Instance.Paused = false;
        }
    }
}
