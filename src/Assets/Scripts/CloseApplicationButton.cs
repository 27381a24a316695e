/*
 * A button that runs the base click handling and then quits the application.
 */
using UnityEngine;

public class CloseApplicationButton : BasicUIButton {
	public override void ClickButton(bool notifyListeners) {
		base.ClickButton(notifyListeners);

		Application.Quit();
	}

}
