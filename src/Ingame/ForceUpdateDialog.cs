using UnityEngine;

/// <summary>
/// Shown when the server no longer accepts this version of the game. The button opens the page of the new version.
/// </summary>
public class ForceUpdateDialog : MonoBehaviour
{
	public string urlToOpen;
	public BasicUIButton updateButton;

	private void OnEnable()
	{
		updateButton.InputReceiverClickedListeners -= UpdateClicked;
		updateButton.InputReceiverClickedListeners += UpdateClicked;
	}

	private void OnDisable()
	{
		updateButton.InputReceiverClickedListeners -= UpdateClicked;
	}

	private void UpdateClicked(BasicInputReceiver ir)
	{
		Debug.Log("Opening update page: " + urlToOpen);
		Application.OpenURL(urlToOpen);
	}
}
