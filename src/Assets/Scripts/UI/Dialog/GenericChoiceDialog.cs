/*
 * Holds one question and hands the answer to exactly one of two callbacks. ShowChoiceDialog only
 * fills in the texts and stores the callbacks; opening the dialog is left to the caller. Both the
 * button path (Choose) and the plain close path (Close) copy their callback, clear both fields,
 * close, and only then call out, so whichever path runs first uses up the callbacks.
 */
using System;
using UnityEngine;

/// <summary>
/// Question with a yes and a no button. The answer goes to the callback; closing the dialog without answering
/// runs the close callback instead.
/// </summary>
public class GenericChoiceDialog : BasicDialog
{
	public BasicUIButton acceptButton;
	public BasicUIButton declineButton;
	public ScalableText titleText;
	public ScalableText descriptionText;

	protected Action<bool> onChoice;
	protected Action onClosedWithoutChoice;

	protected override void Start()
	{
		base.Start();

		// Removing the handler before adding it keeps it from being attached twice.
		acceptButton.InputReceiverClickedListeners -= Accepted;
		acceptButton.InputReceiverClickedListeners += Accepted;
		declineButton.InputReceiverClickedListeners -= Declined;
		declineButton.InputReceiverClickedListeners += Declined;
	}

	public void ShowChoiceDialog(string text, Action<bool> callback, Action closeCallback)
	{
		descriptionText.Text = text;
		onChoice = callback;
		onClosedWithoutChoice = closeCallback;
	}

	/// <summary>
	/// The title is set only by this overload; the shorter one keeps whatever title was set last.
	/// </summary>
	public void ShowChoiceDialog(string title, string text, Action<bool> callback, Action closeCallback)
	{
		titleText.Text = title;
		ShowChoiceDialog(text, callback, closeCallback);
	}

	protected void Accepted(BasicInputReceiver ir)
	{
		Choose(true);
	}

	protected void Declined(BasicInputReceiver ir)
	{
		Choose(false);
	}

	private void Choose(bool accepted)
	{
		// Both fields are cleared before closing and calling out, so a callback that asks this
		// dialog a new question keeps its new callbacks.
		Action<bool> callback = onChoice;
		onChoice = null;
		onClosedWithoutChoice = null;

		// Calls the base Close directly, so the override below, which would run the close
		// callback, is skipped.
		base.Close(null);

		if (callback != null)
		{
			callback(accepted);
		}
	}

	protected override void Close(BasicInputReceiver cb)
	{
		Action callback = onClosedWithoutChoice;
		onChoice = null;
		onClosedWithoutChoice = null;

		base.Close(cb);

		if (callback != null)
		{
			callback();
		}
	}
}
