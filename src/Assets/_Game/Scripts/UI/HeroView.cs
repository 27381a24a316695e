/*
 * The hero screen. On enable it registers the companion anchors with heroVisuals and then places
 * the hero and shows its boosters. It also shows the map objects only in Mission mode and sets the
 * reward buff icon. The previous-view button normally goes straight back. After
 * RefreshPlayerStateWhenDone it instead sends the selected customizations to the server under a
 * loading screen.
 */
using UnityEngine;

public class HeroView : SwitchableView
{
	public HeroVisualsHandler heroVisuals;
	public Transform heroVisualsPosition;

	public BasicUIButton previousViewButton;

	public Transform walkingCompanionPosition;
	public Transform flyingCompanionPosition;

	protected bool refreshPlayerState;

	public BasicUIButton changeHeroButton;
	public GameObject outfitStore;
	public GameObject MapObject;
	public GameObject MapRewardObject;
	public GameObject RankDialog;

	public GameObject RewardBuffIcon;

	public override string GetViewName()
	{
		return typeof(HeroView).ToString();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Must come before ShowCurrentActiveBoosters, whose companion lookups return null for ids
		// that were not registered.
		heroVisuals.SetExternalVisualPosition("flyingCompanion", flyingCompanionPosition);
		heroVisuals.SetExternalVisualPosition("walkingCompanion", walkingCompanionPosition);

		// Remove-then-add keeps one subscription across re-enables.
		previousViewButton.InputReceiverClickedListeners -= GoToPreviousView;
		previousViewButton.InputReceiverClickedListeners += GoToPreviousView;

		heroVisuals.gameObject.SetActive(true);
		heroVisuals.SetVisualsPosition(heroVisualsPosition);
		heroVisuals.ShowCurrentActiveBoosters();

		// Reset on every opening, so only a request made during this visit triggers a server
		// commit.
		refreshPlayerState = false;

		bool isMission = GameController.CurrentGameMode == GameController.GameMode.Mission;

		MapObject.SetActive(isMission);
		MapRewardObject.SetActive(isMission);

		// The icon needs an active buff, an online connection and Mission mode together.
		bool buffActive = Singleton<GameState>.Instance.CurrentWeeklyMissions.IsRewardBuffActive
						  && Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline
						  && GameController.CurrentGameMode == GameController.GameMode.Mission;

		RewardBuffIcon.SetActive(buffActive);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		previousViewButton.InputReceiverClickedListeners -= GoToPreviousView;

		if (heroVisuals != null)
		{
			heroVisuals.gameObject.SetActive(false);
		}
	}

	protected void GoToPreviousView(BasicInputReceiver ir)
	{
		if (refreshPlayerState)
		{
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);

			MainMenuController.Instance.disableInput.InputEnabled = false;

			// This branch does not call PreviousView; the callback only clears the loading screen
			// and input block.
			Singleton<GameController>.Instance.ServerHandler.SetActiveCustomizationItems(Singleton<GameController>.Instance.SelectedCustomizations, CustomizationItemsCommitted);
		}
		else
		{
			MainMenuController.Instance.PreviousView();
		}
	}

	protected void CustomizationItemsCommitted(bool success)
	{
		// On failure the loading screen stays up and input stays disabled.
		if (success)
		{
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
			MainMenuController.Instance.disableInput.InputEnabled = true;
		}
	}

	/// <summary>
	/// At the next closing of this view the selected customization items are sent to the server.
	/// </summary>
	public void RefreshPlayerStateWhenDone()
	{
		refreshPlayerState = true;
	}

	/// <summary>
	/// Reports a hit for every ray.
	/// </summary>
	public override bool HitTest(Ray ray)
	{
		return true;
	}
}
