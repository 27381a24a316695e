using System;
using UnityEngine;

/// <summary>
/// Popup with a text and one button. Closing it, with the button, the close button or the back button,
/// runs the callback given with the text.
/// </summary>
public class GenericOkButtonDialog : BasicPausedDialog
{
	public BasicUIButton okButton;
	public ScalableText descriptionText;

	protected Action onClosed;
	protected bool closeBeforeCallback = true;

	protected override void Start()
	{
		base.Start();

		okButton.InputReceiverClickedListeners -= Close;
		okButton.InputReceiverClickedListeners += Close;
	}

	public void ShowGenericPopup(string text, Action callback, bool closeBefore)
	{
		onClosed = callback;
		closeBeforeCallback = closeBefore;
		descriptionText.Text = text;

		controller.PushDialog(this);
	}

	protected override void Close(BasicInputReceiver cb)
	{
		Action callback = onClosed;
		onClosed = null;

		if (closeBeforeCallback)
		{
			base.Close(cb);
		}

		if (callback != null)
		{
			callback();
		}

		if (!closeBeforeCallback)
		{
			base.Close(cb);
		}
	}
}
