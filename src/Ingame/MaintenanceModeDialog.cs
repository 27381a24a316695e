using UnityEngine;

/// <summary>
/// Shown while the server is down for maintenance. The game cannot start, so the button closes it.
/// </summary>
public class MaintenanceModeDialog : MonoBehaviour
{
	public BasicUIButton okButton;

	private void OnEnable()
	{
		okButton.InputReceiverClickedListeners -= OkClicked;
		okButton.InputReceiverClickedListeners += OkClicked;
	}

	private void OnDisable()
	{
		okButton.InputReceiverClickedListeners -= OkClicked;
	}

	private void OkClicked(BasicInputReceiver ir)
	{
		Application.Quit();
	}
}
