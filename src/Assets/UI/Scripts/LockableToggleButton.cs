/*
 * Toggle button with locked and unlocked graphic sets. ForceSetLock(true) shows the locked set and
 * hides the unlocked one, and false does the reverse.
 */
using UnityEngine;

public class LockableToggleButton : BasicUIToggleButton {

	public GameObject[] lockedGraphics;
	public GameObject[] unlockedGraphics;

	public void ForceSetLock(bool val) {

		if (val) {

			foreach (var v in lockedGraphics) {
				v.SetActive(true);
			}

			foreach (var v in unlockedGraphics) {
				v.SetActive(false);
			}

		}
		else {

			foreach (var v in lockedGraphics) {
				v.SetActive(false);
			}
			
			foreach (var v in unlockedGraphics) {
				v.SetActive(true);
			}

		}

	}

}
