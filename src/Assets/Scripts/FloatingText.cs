/*
 * Shows a text in both meshes, tints only the main one, activates the object and plays its
 * animation.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour
{
	public TextMesh textMesh;
	public TextMesh textMeshShadow;
	public Animation animationTarget;

	public void SpawnText (string text, Color color)
	{
		textMesh.text = text;
		textMeshShadow.text = text;
		textMesh.color = color;
		gameObject.SetActive (true);

		animationTarget.Play ();
	}
}
