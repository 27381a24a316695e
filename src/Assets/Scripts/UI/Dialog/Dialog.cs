using System.Collections;
using UnityEngine;

/// <summary>
/// Base of all dialogs. Dialogs are opened and closed through a DialogManager, which keeps them in a stack:
/// only the top one receives input, and the back button closes the top one.
/// </summary>
public class Dialog : BasicInputReceiver
{
	private bool registeredForBackButton;

	/// <summary>
	/// Plays when the dialog becomes visible. The DialogManager has activated the dialog before.
	/// </summary>
	public virtual IEnumerator Show()
	{
		RegisterDialogForBackButtonClick(true);
		yield break;
	}

	/// <summary>
	/// Plays when the dialog is closed. The DialogManager deactivates the dialog afterwards.
	/// </summary>
	public virtual IEnumerator Hide()
	{
		RegisterDialogForBackButtonClick(false);
		yield break;
	}

	/// <summary>
	/// Hides the dialog without waiting for anything.
	/// </summary>
	public virtual void ImmediateHide()
	{
		RegisterDialogForBackButtonClick(false);
	}

	/// <summary>
	/// Whether the back button may close this dialog and go back to what is below it. If not, the dialog still takes
	/// the back button while it is on top, so that the press does not close what is below it.
	/// </summary>
	public virtual bool AllowParentSwitch()
	{
		return true;
	}

	/// <summary>
	/// Called by the DialogManager once the dialog has been closed and taken out of the stack.
	/// </summary>
	public virtual void DialogRemovedFromStack()
	{
		UnregisterInputParent();
	}

	/// <summary>
	/// The back button was pressed while this dialog was the topmost one.
	/// The dialog stops listening to the back button at once, so that pressing it again while the dialog closes
	/// goes to the next listener instead.
	/// </summary>
	protected virtual void BackButtonClicked()
	{
		RegisterDialogForBackButtonClick(false);
	}

	protected void RegisterDialogForBackButtonClick(bool register)
	{
		if (register == registeredForBackButton)
		{
			return;
		}

		registeredForBackButton = register;

		if (register)
		{
			SceneSingleton<BackButtonManager>.Instance.SetBackButtonAction(BackButtonPressed);
		}
		else if (SceneSingleton<BackButtonManager>.DoesInstanceExist)
		{
			SceneSingleton<BackButtonManager>.Instance.RemoveBackButtonAction(BackButtonPressed);
		}
	}

	private void BackButtonPressed()
	{
		if (AllowParentSwitch())
		{
			BackButtonClicked();
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		RegisterDialogForBackButtonClick(false);
	}
}
