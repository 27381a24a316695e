using UnityEngine;

/// <summary>
/// Shows a hint with a title and a description.
/// </summary>
public class TipDialog : BasicDialog
{
	public ScalableText titleText;
	public ScalableText descriptionText;

	public void Setup(string title, string desc)
	{
		titleText.Text = title;
		descriptionText.Text = desc;
	}
}
