using UnityEngine;

/// <summary>
/// Tells the player that there is no connection to the server. The button closes the notice.
/// </summary>
public class NoConnectionDialog : MonoBehaviour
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
		gameObject.SetActive(false);
	}
}
