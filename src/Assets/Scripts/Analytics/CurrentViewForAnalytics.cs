/*
 * On enable, reports the name of the controller's active view, when one is set, to the analytics
 * singleton.
 */
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class CurrentViewForAnalytics : MonoBehaviour {
	public ViewController viewController;

	private void OnEnable() {
		if (viewController.CurrentActiveView != null) {
			SceneSingleton<MonsuAnalytics>.Instance.OpenedNewView(viewController.CurrentActiveView.name);
		}
	}
}
