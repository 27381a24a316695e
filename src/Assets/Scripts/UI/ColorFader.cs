/*
 * Linearly fades the target material's _Color from 'from' to 'to' over fadeTime seconds,
 * restarting from 'from' each time the component is enabled.
 */
using UnityEngine;

public class ColorFader : MonoBehaviour {

	public Color from;
	public Color to;

	public MeshRenderer target;

	public float fadeTime = 1.0f;

	private float t;

	void OnEnable() {
		t = 0;
	}

	void Update() {
		if (target == null) {
			return;
		}

		if (t < 1.0f) {
			t += (1.0f / fadeTime) * Time.deltaTime;
			Color curr = from * (1.0f - t) + to * (t);
			target.material.SetColor("_Color", curr);
		}
	}

}
