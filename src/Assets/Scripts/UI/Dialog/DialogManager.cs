using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open dialogs. The topmost dialog is the only one receiving input; closing it gives the input
/// back to the one below, which is shown first if it was queued without being shown.
/// </summary>
public class DialogManager : BasicInputReceiver
{
	/// <summary>
	/// Indexes of the views of the main menu, in the order of MainMenuController.viewOrder.
	/// </summary>
	public static class ViewTypes
	{
		public const int MainMenu = MainMenuController.MainMenuViewIndex;
		public const int MainCards = MainMenuController.CardCollectionViewIndex;
		public const int Loadout = MainMenuController.LoadoutViewIndex;
	}

	/// <summary>
	/// The open dialogs, the topmost last.
	/// </summary>
	protected readonly List<Dialog> dialogs = new List<Dialog>();

	private readonly List<Dialog> shownDialogs = new List<Dialog>();

	public bool ViewSwitchAllowed { get; set; }

	public bool IsDialogAlreadyInStack(string dialogName)
	{
		foreach (Dialog dialog in dialogs)
		{
			if (dialog != null && dialog.name == dialogName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Opens the dialog of the given name on top of the others.
	/// </summary>
	public void PushDialog(string dialogName)
	{
		PushDialog(FindDialog(dialogName));
	}

	/// <summary>
	/// Opens the dialog on top of the others.
	/// </summary>
	public void PushDialog(Dialog dialog)
	{
		if (dialog == null)
		{
			return;
		}

		if (dialogs.Count > 0 && dialogs[dialogs.Count - 1] == dialog)
		{
			return;
		}

		dialogs.Remove(dialog);

		bool firstDialog = dialogs.Count == 0;
		if (!firstDialog)
		{
			dialogs[dialogs.Count - 1].InputEnabled = false;
		}

		dialogs.Add(dialog);

		// a dialog further down the stack comes back to the top
		if (shownDialogs.Contains(dialog))
		{
			dialog.InputEnabled = true;
			return;
		}

		StartCoroutine(PushDialogSequence(dialog, firstDialog));
	}

	/// <summary>
	/// Queues the dialog to be shown once all the dialogs open now are closed. Opens it at once if there are none.
	/// </summary>
	public void AddDialogToTheEndOfTheStack(Dialog dialog)
	{
		if (dialog == null || dialogs.Contains(dialog))
		{
			return;
		}

		if (dialogs.Count == 0)
		{
			PushDialog(dialog);
			return;
		}

		dialogs.Insert(0, dialog);
	}

	/// <summary>
	/// Closes the topmost dialog.
	/// </summary>
	public void PopDialog(bool instant = false)
	{
		if (dialogs.Count == 0)
		{
			return;
		}

		if (instant)
		{
			IEnumerator sequence = PopDialogSequence(false, true);
			while (sequence.MoveNext())
			{
			}
		}
		else
		{
			StartCoroutine(PopDialogSequence(false, false));
		}
	}

	private IEnumerator PushDialogSequence(Dialog dialog, bool firstDialog)
	{
		if (firstDialog)
		{
			yield return StartCoroutine(DialogsShown(true));
		}

		if (!dialogs.Contains(dialog) || shownDialogs.Contains(dialog))
		{
			yield break;
		}

		yield return StartCoroutine(ShowDialog(dialog));
	}

	private IEnumerator ShowDialog(Dialog dialog)
	{
		shownDialogs.Add(dialog);
		dialog.gameObject.SetActive(true);
		dialog.SetAndRegisterInputParent(this);
		dialog.InputEnabled = dialogs[dialogs.Count - 1] == dialog;

		yield return StartCoroutine(dialog.Show());
	}

	/// <summary>
	/// Closes the topmost dialog.
	/// </summary>
	/// <param name="changingView">The view is about to change: the dialog below is not shown and the view is not shown again.</param>
	/// <param name="instant">Hide without waiting; the sequence then never yields.</param>
	protected IEnumerator PopDialogSequence(bool changingView, bool instant)
	{
		if (dialogs.Count == 0)
		{
			yield break;
		}

		Dialog dialog = dialogs[dialogs.Count - 1];
		dialogs.RemoveAt(dialogs.Count - 1);

		if (dialog != null)
		{
			dialog.InputEnabled = false;

			if (shownDialogs.Contains(dialog))
			{
				if (instant)
				{
					dialog.ImmediateHide();
				}
				else
				{
					yield return StartCoroutine(dialog.Hide());
				}
				shownDialogs.Remove(dialog);
			}

			dialog.gameObject.SetActive(false);
			dialog.DialogRemovedFromStack();
		}

		if (changingView)
		{
			yield break;
		}

		if (dialogs.Count > 0)
		{
			Dialog top = dialogs[dialogs.Count - 1];
			if (!shownDialogs.Contains(top))
			{
				if (instant)
				{
					StartCoroutine(ShowDialog(top));
				}
				else
				{
					yield return StartCoroutine(ShowDialog(top));
				}
			}
			top.InputEnabled = true;
		}
		else if (instant)
		{
			StartCoroutine(DialogsShown(false));
		}
		else
		{
			yield return StartCoroutine(DialogsShown(false));
		}
	}

	/// <summary>
	/// Called when the first dialog opens (true) and when the last one closes (false),
	/// e.g. to hide what is behind the dialogs. Nothing is behind them by default.
	/// </summary>
	protected virtual IEnumerator DialogsShown(bool val)
	{
		yield break;
	}

	private Dialog FindDialog(string dialogName)
	{
		foreach (Dialog dialog in GetComponentsInChildren<Dialog>(true))
		{
			if (dialog.name == dialogName)
			{
				return dialog;
			}
		}

		GameObject dialogObject = GameObject.Find(dialogName);
		if (dialogObject == null)
		{
			Logger.Error("No dialog named " + dialogName);
			return null;
		}
		return dialogObject.GetComponent<Dialog>();
	}
}
