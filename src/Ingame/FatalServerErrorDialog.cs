using System;
using UnityEngine;

/// <summary>
/// Tells the player that the server could not start the game. Confirming it lets the game continue offline.
/// </summary>
public class FatalServerErrorDialog : MonoBehaviour
{
	public LocalizedText descriptionText;
	public BasicUIButton okButton;

	private Action confirmedCallback;

	public void Show(string reason, Action onConfirmed)
	{
		confirmedCallback = onConfirmed;

		gameObject.SetActive(true);
		enabled = true;

		if (descriptionText != null)
		{
			descriptionText.Text = string.IsNullOrEmpty(reason) ? UtilityFunctions.GetLocalizedStringForIdentifier("GenericErrorDesc") : reason;
		}

		okButton.InputReceiverClickedListeners -= OkClicked;
		okButton.InputReceiverClickedListeners += OkClicked;
	}

	private void OkClicked(BasicInputReceiver ir)
	{
		okButton.InputReceiverClickedListeners -= OkClicked;
		gameObject.SetActive(false);

		Action callback = confirmedCallback;
		confirmedCallback = null;
		if (callback != null)
		{
			callback();
		}
	}
}
