using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown before a run: lets the player pick the consumables to use in it. A consumable the player owns is switched
/// on and off; one the player does not own opens the buy dialog. Consumables unlock as the missions advance.
/// </summary>
public class ConsumablesDialog : BasicDialog
{
	public delegate void PlayButtonClicked();
	public event PlayButtonClicked PlayButtonListeners;

	public BasicUIButton playButton;
	public ConsumableBuyDialog buyDialog;

	/// <summary>
	/// Buttons of the consumables, in the order of consumableTypes.
	/// </summary>
	public LockableToggleButton[] consumableButtons;
	public ConsumablesStorage.ConsumableType[] consumableTypes =
	{
		ConsumablesStorage.ConsumableType.DashBoost,
		ConsumablesStorage.ConsumableType.MagnetBoost,
		ConsumablesStorage.ConsumableType.CardBoost,
		ConsumablesStorage.ConsumableType.PowerupBoost,
		ConsumablesStorage.ConsumableType.MissionBoost
	};

	/// <summary>
	/// Mission index from which each consumable can be used, in the order of consumableTypes.
	/// </summary>
	public int[] unlockMissionIndexes = { 5, 5, 8, 11, 14 };

	public Dictionary<ConsumablesStorage.ConsumableType, int> ConsumableLevelGates
	{
		get
		{
			Dictionary<ConsumablesStorage.ConsumableType, int> gates = new Dictionary<ConsumablesStorage.ConsumableType, int>();
			for (int i = 0; i < consumableTypes.Length && i < unlockMissionIndexes.Length; i++)
			{
				gates[consumableTypes[i]] = unlockMissionIndexes[i];
			}
			return gates;
		}
	}

	protected override void Start()
	{
		base.Start();

		playButton.InputReceiverClickedListeners -= PlayClicked;
		playButton.InputReceiverClickedListeners += PlayClicked;

		foreach (LockableToggleButton button in consumableButtons)
		{
			button.InputReceiverClickedListeners -= ConsumableClicked;
			button.InputReceiverClickedListeners += ConsumableClicked;
		}
	}

	public override IEnumerator Show()
	{
		RefreshButtons();

		yield return StartCoroutine(base.Show());

		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred(CustomSequenceManager.TutorialConsumableDialogBecameVisible);
	}

	/// <summary>
	/// Unlocks the consumable if the player has reached its mission and has not seen it unlock yet.
	/// </summary>
	public void TryStartUnlockSequence(ConsumablesStorage.ConsumableType type)
	{
		ConsumablesStorage consumables = Singleton<GameState>.Instance.Consumables;
		if (!IsUnlocked(type) || consumables.IsConsumableSequenceShown(type))
		{
			return;
		}

		consumables.SetConsumableSequenceAsShown(type);

		int index = System.Array.IndexOf(consumableTypes, type);
		if (index >= 0 && index < consumableButtons.Length)
		{
			consumableButtons[index].ForceSetLock(false);
			consumableButtons[index].InputEnabled = true;
		}
	}

	protected bool IsUnlocked(ConsumablesStorage.ConsumableType type)
	{
		int gate;
		if (!ConsumableLevelGates.TryGetValue(type, out gate))
		{
			return false;
		}
		return Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex >= gate;
	}

	protected void RefreshButtons()
	{
		for (int i = 0; i < consumableButtons.Length && i < consumableTypes.Length; i++)
		{
			bool unlocked = IsUnlocked(consumableTypes[i]);
			consumableButtons[i].ForceSetLock(!unlocked);
			consumableButtons[i].InputEnabled = unlocked;
			consumableButtons[i].Toggle(Singleton<GameController>.Instance.ConsumableManager.IsConsumableActive(consumableTypes[i]));
		}
	}

	private void ConsumableClicked(BasicInputReceiver ir)
	{
		int index = System.Array.IndexOf(consumableButtons, ir as LockableToggleButton);
		if (index < 0 || index >= consumableTypes.Length)
		{
			return;
		}

		ConsumablesStorage.ConsumableType type = consumableTypes[index];
		ConsumableManager manager = Singleton<GameController>.Instance.ConsumableManager;

		if (manager.IsConsumableActive(type))
		{
			manager.DeactivateConsumable(type);
		}
		else if (Singleton<GameState>.Instance.Consumables.GetConsumableCount(type) > 0)
		{
			manager.ActivateConsumable(type);
		}
		else
		{
			buyDialog.Setup(type);
			buyDialog.Open();
		}

		// the button switches itself after telling its listeners, so show the real state once it is done
		StartCoroutine(RefreshButtonsNextFrame());
	}

	private IEnumerator RefreshButtonsNextFrame()
	{
		yield return null;
		RefreshButtons();
	}

	private void PlayClicked(BasicInputReceiver ir)
	{
		Close();

		if (PlayButtonListeners != null)
		{
			PlayButtonListeners();
		}
	}
}
