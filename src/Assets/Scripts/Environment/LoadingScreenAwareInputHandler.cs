/*
 * Skips all touch input handling while any loading screen is visible.
 */
using UnityEngine;

public class LoadingScreenAwareInputHandler : SingleTargetTouchInput {

	protected override void Update() {
		if (Singleton<GameController>.Instance.LoadingScreen.IsSomeLoadingScreenVisible()) {
			return;
		}
		base.Update();
	}

}
