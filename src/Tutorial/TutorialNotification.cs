using UnityEngine;

/// <summary>
/// Tutorial message shown during the first run. Tapping it tells the listeners and hides it.
/// </summary>
public class TutorialNotification : BasicInputReceiver
{
	public override bool HitTest(Ray ray)
	{
		// the message takes any tap while it is shown
		return InputEnabled;
	}

	protected override void Clicked()
	{
		base.Clicked();

		gameObject.SetActive(false);
	}
}
