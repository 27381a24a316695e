/*
 * A toggle button for one customization item slot in CustomizationView. Setup loads the item
 * prefab from Resources under "BlackMarket/" and places it at itemPosition. It then works out the
 * owned and selected state, the currency icon, the text color and the price. Clicking an owned
 * item toggles it, which equips or removes it through the view. Clicking an unowned item with a
 * positive price opens the buy view. An empty customizationItem marks an unused slot: clicks are
 * ignored and Setup only clears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Super advanced button for the correct customization item.
/// </summary>
public class CustomizationItemButton : BasicUIToggleButton
{
	public GameObject lockedVisuals;
	public GameObject onSelectionHide;

	public string customizationItem;

	public ScalableText costText;

	public CustomizationView view;

	public GameObject CoinIcon;
	public GameObject GemIcon;

	public Transform itemPosition;

	/// <summary>
	/// True when the item is equipped or appears in GameState's owned items.
	/// </summary>
	protected bool owned;
	protected bool canBeBought = true;
	/// <summary>
	/// Price text tint for coin and gem items.
	/// </summary>
	Color CoinColor = new Color(0.99215686f, 0.92156863f, 0.32941177f);
	Color GemColor = new Color(0.65882355f, 0.85882354f, 0.99215686f);

	public override void ClickButton(bool notifyListeners)
	{
		// ShowCategoryView leaves this empty on buttons beyond the category's item count.
		if (string.IsNullOrEmpty(customizationItem))
		{
			return;
		}

		if (owned)
		{
			base.ClickButton(notifyListeners);
		}
		else if (canBeBought)
		{
			// An unowned item priced at zero or less does nothing when clicked.
			view.ShowBuyCustomizationItemView(this);
		}
	}

	public override void Toggle(bool val)
	{
		base.Toggle(val);

		if (val)
		{
			view.SetCustomizationItem(customizationItem);
		}
		else
		{
			view.RemoveCustomizationItem(customizationItem);
		}
	}

	protected override void ToggleIndicator(bool val)
	{
		base.ToggleIndicator(val);

		onSelectionHide.SetActive(!val);
	}

	public void Setup()
	{
		// Destroys the previous preview instance first, so repeated Setup calls don't stack
		// models.
		Clear();

		if (!string.IsNullOrEmpty(customizationItem))
		{
			GameObject obj = Resources.Load<GameObject>("BlackMarket/" + customizationItem);

			GameObject item = Instantiate(obj) as GameObject;
			item.transform.parent = itemPosition;
			item.transform.localPosition = Vector3.zero;

			Dictionary<string, string> selectedCustomizations = Singleton<GameController>.Instance.SelectedCustomizations;

			// An equipped item counts as owned without checking the owned list.
			bool isSelected = selectedCustomizations.ContainsValue(customizationItem);
			owned = isSelected;

			if (isSelected)
			{
				// Toggle(true) also calls view.SetCustomizationItem, which equips the item again
				// and may play the equip sound.
				Toggle(true);
			}
			else
			{
				ToggleIndicator(false);
				owned = Singleton<GameState>.Instance.OwnedCustomizationItems.Contains(customizationItem);

			}

			if (lockedVisuals != null)
			{
				lockedVisuals.SetActive(!owned);
			}

			GameConfigurationData.CustomizationItemDefinition def = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(customizationItem);
			switch (def.currency)
			{
				case Wallet.Currency.COINS:
					CoinIcon.SetActive(true);
					GemIcon.SetActive(false);
					costText.textMesh.color = CoinColor;
					break;
				case Wallet.Currency.GEMS:
					CoinIcon.SetActive(false);
					GemIcon.SetActive(true);
					costText.textMesh.color = GemColor;
					break;
				// HONOR and any other currency only hide the lock, leaving both icons and the text
				// color as they were.
				case Wallet.Currency.HONOR:
					if (lockedVisuals != null)
					{
						lockedVisuals.SetActive(false);
					}

					break;
				default:
					if (lockedVisuals != null)
					{
						lockedVisuals.SetActive(false);
					}

					break;
			}

			if (def.price <= 0)
			{
				canBeBought = false;
			}
			else
			{
				canBeBought = true;
			}

			// The price is written only for unowned items; owned ones keep their previous text.
			if (costText != null && !owned)
			{
				costText.Text = def.price.ToString();
			}
		}
	}

	public void Clear()
	{
		foreach (Transform t in itemPosition)
		{
			if (t != null)
			{
				Destroy(t.gameObject);
			}
		}

		if (lockedVisuals != null)
		{
			lockedVisuals.SetActive(false);
		}

		ToggleIndicator(false);
	}
}
