using UnityEngine;

/// <summary>
/// Handles the buttons for changing categories in the black market view
/// </summary>
public class CustomizationItemCategory : BasicUIToggleButton
{
	public GameObject hideWhenSelected;

	public string categoryToShow;

	public CustomizationView view;

	protected override void ToggleIndicator(bool val)
	{
		base.ToggleIndicator(val);

		hideWhenSelected.SetActive(!val);

		view.ShowCategoryView(categoryToShow);
	}
}
