/*
 * Drives the main menu scene. It keeps the index of the current entry in viewOrder, moves between
 * those views through viewController, and pushes dialogs for purchases, errors, prompts and
 * tournament results. Each view change runs SetupHud, SetupHeroChangeButton and SetupNoticeDialog,
 * which all read currentIndex, so currentIndex must be updated before they run. Stepping past the
 * last view, or pressing play on a consumables dialog, starts GoToRunningSceneSequence. That
 * sequence plays a transition animation with input disabled and then asks GameController to load
 * the running scene. The back button steps back one view, or on the first view leads to leaving
 * the app.
 */
using UnityEngine;
using System;
using System.Collections;

public class MainMenuController : SceneSingletonRequireExisting<MainMenuController> {

	/// <summary>
	/// These indices match positions in viewOrder. The enum and the nested constant classes below
	/// reuse them, so changing one changes every alias.
	/// </summary>
	public const int MainMenuViewIndex = 0;
	public const int CardCollectionViewIndex = 1;
	public const int LoadoutViewIndex = 2;
	public enum MenuValue { MainMenu = MainMenuViewIndex, CardCollection = CardCollectionViewIndex, MissionMap = LoadoutViewIndex }
	public static class UIView { public const int CHARACTER_SELECT = MainMenuViewIndex; }
	public static class MainMenuSection { public const int CardGallery = CardCollectionViewIndex; }
	public ViewController viewController;

	/// <summary>
	/// Index into viewOrder of the view currently shown. The navigation methods keep it between 0
	/// and viewOrder.Length - 1.
	/// </summary>
	public int currentIndex;
	public SwitchableView[] viewOrder;

	/// <summary>
	/// Input receiver that is switched off while the running-scene transition animation plays.
	/// </summary>
	public BasicInputReceiver disableInput;

	public CurrencyShop currencyShop;
	public OfferVisualHandler offerVisualHandler;
	public ConsumablesDialog consumablesDialog;
	public ConsumablesDialog classicConsumablesDialog;
	public NewNotEnoughGemDialog newNotEnoughGems;
	public NotEnoughGemsDialog notEnoughGems;
	/// <summary>
	/// Dialog passed to PushDialog by this string when the back button is pressed on the first view
	/// and the SDK exit is not used.
	/// </summary>
	public string closeDialog;

	public NotEnoughHeartsDialog notEnoughHeartsDialog;

	public GenericOkButtonDialog genericErrorDialog;
	public BasicDialog NoticeDialog;

	public GameObject hud;
	
	public CompensateCoinsWithGemsDialog compensateDialog;

	public GenericChoiceDialog facebookBindChoiceDialog;

	public WeeklyTournamentEndDialog tournamentEndScreen;
	public ScoreScreen scoreScreen;

	public TutorialLayerUI tutorialLayer;

	public Animation goToRunningSceneAnimation;
	public ParticleSystem[] goToRunningSceneParticles;

	public BasicUIButton heroChangeButton;

	public TipDialog tipDialog;

	public BasicDialog unlockClassicModeDialog;

	public void NextView() {
		if(!viewController.ViewSwitchAllowed) {
			return;
		}

		// before may reach viewOrder.Length, which marks a step past the last view, while
		// currentIndex is clamped to the last valid index. With three views and currentIndex 2,
		// before is 3, currentIndex stays 2 and the game starts.
		int before = Mathf.Min(currentIndex + 1, viewOrder.Length);
		
		currentIndex = Mathf.Min(before, viewOrder.Length - 1);
		SetupHeroChangeButton ();
		
		if (before == viewOrder.Length) {

			// Every game mode leads to GoToRunningScene.
			if(GameController.CurrentGameMode == GameController.GameMode.Exercise) {
				GoToRunningScene();
			}
			else if (GameController.CurrentGameMode == GameController.GameMode.Classic) {
					GoToRunningScene ();
			}
			else {
				GoToRunningScene();
			}

		} else {
			viewController.ShowView(viewOrder[currentIndex]);
			// The event name embeds the view name, e.g. "TE_ChangingViewTo_MainView" for the main
			// view.
			Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_ChangingViewTo_" + viewOrder[currentIndex].GetViewName());
			SetupHud();
			SetupNoticeDialog();
		}
	}

	public void PreviousView() {
		if(!viewController.ViewSwitchAllowed) {
			return;
		}

		// At the first view there is nothing to go back to. BackButtonClicked handles that case
		// itself before it calls here.
		if (currentIndex == 0) {
			return;
		}

		currentIndex--;
		SetupHud();
		SetupHeroChangeButton ();

		viewController.ShowView(viewOrder[currentIndex]);
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_ChangingViewTo_" + viewOrder[currentIndex].GetViewName());
		SetupNoticeDialog();
	}

	public void ShowView(int index, bool instant = false) {
		
		if(!viewController.ViewSwitchAllowed) {
			return;
		}
		// An out-of-range index is ignored and leaves the current view unchanged.
		if (index < 0 || index >= viewOrder.Length) {
			return;
		}

		currentIndex = index;
		SetupHud();
		SetupHeroChangeButton ();
		
		viewController.ShowView(viewOrder[currentIndex], instant);
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_ChangingViewTo_" + viewOrder[currentIndex].GetViewName());
		SetupNoticeDialog();
	}

	public void ShowCompensateDialog(int coinsMissing, int gems, Action accept, Action decline) {
		compensateDialog.Setup(coinsMissing, gems, accept, decline);
		viewController.PushDialog(compensateDialog);
	}

	public void ShowConsumables() {
		SetupHud();
		viewController.PushDialog(consumablesDialog);
	}

	public void ShowUnlockClassicDialog() {
		viewController.PushDialog(unlockClassicModeDialog);
	}

	public void ShowClassicConsumables() {
		SetupHud();
		viewController.PushDialog(classicConsumablesDialog);
	}

	public void ShowErrorDialog(string text, Action cb = null, bool closeBeforeCallback = true) {
		Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(true);
		genericErrorDialog.ShowGenericPopup(text, cb, closeBeforeCallback);
	}

	public void ShowFacebookBindPrompt(string text, Action<bool> callback) {
		facebookBindChoiceDialog.ShowChoiceDialog(text, callback, Singleton<GameController>.Instance.LogOutFromFacebook);
		viewController.PushDialog(facebookBindChoiceDialog);
	}

	public void ShowGameCenterBindPrompt(string title, string text, Action<bool> callback) {
		facebookBindChoiceDialog.ShowChoiceDialog(title, text, callback, null);
		viewController.PushDialog(facebookBindChoiceDialog);
	}

	/// <summary>
	/// Unlike ShowView, this does not check ViewSwitchAllowed, and it always resets to
	/// viewOrder[0].
	/// </summary>
	public void ShowDefaultView() {
		currentIndex = 0;
		viewController.ShowView(viewOrder[0]);
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_ChangingViewTo_" + viewOrder[currentIndex].GetViewName());
		SetupHud();
		SetupHeroChangeButton();
		SetupNoticeDialog();
	}

	public void NotEnoughEnergy() {
		SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.NotEnoughHeartsHappened();

		viewController.PushDialog(notEnoughHeartsDialog);
		
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_NotEnoughHearts");
	}

	public void NotEnoughGems(int cost) {
		SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.NotEnoughGemsPromptShown();

		// The SDK flag picks which of the two not-enough-gems dialogs is shown. Each is pushed
		// first and then given the cost.
		if (VkSdk.Instance.useOriginNotEnoughGems) {
			viewController.PushDialog(notEnoughGems);
			notEnoughGems.Setup (cost);
		} else {
			viewController.PushDialog(newNotEnoughGems);
			newNotEnoughGems.Setup(cost);
		}

		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_NotEnoughGems");
	}

	/// <summary>
	/// Calls onSuccess with the (coins, gems, honor) amounts to spend. If the wallet can afford the
	/// price, the full cost goes into the slot of its currency, e.g. 50 gems gives (0, 50, 0).
	/// Otherwise coins fall back to a mixed coin and gem offer, gems open the not-enough-gems
	/// prompt without calling onSuccess, and honor does nothing.
	/// </summary>
	public void DoNonIapBuySequence(Wallet.Currency currency, int cost, Action<int, int, int> onSuccess) {
		if (Singleton<GameState>.Instance.Wallet.CanAfford(currency, cost)) {
			onSuccess(
				currency == Wallet.Currency.COINS ? cost : 0,
				currency == Wallet.Currency.GEMS ? cost : 0,
				currency == Wallet.Currency.HONOR ? cost : 0
			);
		} else if (currency == Wallet.Currency.COINS) {
			int coins;
			int gems;
			
			// Splits the coin price into coins and gems, and the dialog shows cost - coins as the
			// shortfall. If this returns 70 coins and 5 gems for a cost of 100, the dialog shows
			// 30 missing coins and 5 gems, and accepting calls onSuccess(70, 5, 0). Declining does
			// nothing.
			Singleton<GameState>.Instance.GetCombinedCostForCoinCost(
				cost, out coins, out gems
			);

			ShowCompensateDialog(
				cost - coins, gems,
				() => onSuccess(coins, gems, 0),
				() => {}
			);

		} else if (currency == Wallet.Currency.GEMS) {
			NotEnoughGems(cost);

		} else if (currency == Wallet.Currency.HONOR) {

			//Not supported currently

		}
	}

	/// <summary>
	/// Unity calls this when the app is paused or resumed, and the state is forwarded to
	/// GameController.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (!paused) {
			Singleton<GameController>.Instance.GameResumed();
		}
		else {
			Singleton<GameController>.Instance.GameSuspended();
		}
	}

	/// <summary>
	/// Returns true when a weekly tournament end message exists, whether its screen is pushed now
	/// or is already on the dialog stack. Returns false when offline, when no social provider is
	/// logged in, or when there is no such message.
	/// </summary>
	public bool CheckUrgentMessages() {
		if (!Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn()
			|| !Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
			return false;

		var m = Singleton<GameController>.Instance.MessageHandler.GetMessageOfType(Message.MessageType.weeklyTournamentEnd);

		if (m == null) {
			return false;
		}
		
		// Checking both screens by name stops a repeated call from pushing the tournament screen
		// again while it or the score screen is still open.
		if (viewController.IsDialogAlreadyInStack(tournamentEndScreen.name) || viewController.IsDialogAlreadyInStack(scoreScreen.name))
			return true;

		tournamentEndScreen.SetupFromMessage(m);

		viewController.PushDialog(tournamentEndScreen);

		return true;
	}

	void Start () {
		if (ScreenLogger.Instance != null) {
			ScreenLogger.Instance.Log("LoadFinish Main_Menu : "+Time.realtimeSinceStartup.ToString());		
		}

		// The first view in viewOrder becomes the view controller's default.
		viewController.DefaultView = viewOrder[0];
		
		SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.Mainmenu, false);
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_MainMenuInit");
		SetupHud();
		SetupHeroChangeButton ();

		// Removing before adding keeps AfterConsumableDialog attached only once, even if it was
		// already subscribed to these dialogs.
		consumablesDialog.PlayButtonListeners -= AfterConsumableDialog;
		consumablesDialog.PlayButtonListeners += AfterConsumableDialog;
		classicConsumablesDialog.PlayButtonListeners -= AfterConsumableDialog;
		classicConsumablesDialog.PlayButtonListeners += AfterConsumableDialog;

		// The back button action registered here is removed in OnDestroy.
		SceneSingleton<BackButtonManager>.Instance.SetBackButtonAction(BackButtonClicked);
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		// The action is removed only while a BackButtonManager instance still exists.
		if (SceneSingleton<BackButtonManager>.DoesInstanceExist) {
			SceneSingleton<BackButtonManager>.Instance.RemoveBackButtonAction(BackButtonClicked);
		}
	}

	public void GoToRunningScene() {
		StartCoroutine(GoToRunningSceneSequence());
	}

	/// <summary>
	/// On the first view, the back button leads to leaving the app, either through the SDK exit,
	/// whose callback quits on success, or through the close dialog. On any other view it steps
	/// back one view.
	/// </summary>
	private void BackButtonClicked() {
		if (currentIndex == 0) {
			if(VkSdk.Instance.useSdkExit) {
				VkSdk.Instance.Exit(CloseCallback);
			}else{
				viewController.PushDialog(closeDialog);
			}

		} else {
			PreviousView();
		}
	}

	IEnumerator GoToRunningSceneSequence() {

		// Outside Exercise mode, an empty ticket store pushes the not-enough-hearts dialog and the
		// selected customizations are sent to the server. The transition below runs in every mode.
		if (GameController.CurrentGameMode != GameController.GameMode.Exercise) {

			if (Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage <= 0) {
				NotEnoughEnergy();
			}

			Singleton<GameController>.Instance.ServerHandler.SetActiveCustomizationItems(Singleton<GameController>.Instance.SelectedCustomizations, null);
		}

		// Input stays off while the animation object is active, and the loop waits one frame at a
		// time until the animation stops playing.
		disableInput.InputEnabled = false;
		goToRunningSceneAnimation.gameObject.SetActive(true);

		while (goToRunningSceneAnimation.isPlaying) {
			yield return null;
		}

		goToRunningSceneAnimation.gameObject.SetActive(false);

		UtilityFunctions.OptionalPlayParticles(goToRunningSceneParticles);
		
		disableInput.InputEnabled = true;

		Singleton<GameController>.Instance.GoToRunningScene(true);
	}

	/// <summary>
	/// Play-button handler for both consumables dialogs. It starts the same transition as
	/// GoToRunningScene.
	/// </summary>
	void AfterConsumableDialog() {
		StartCoroutine(GoToRunningSceneSequence());
	}

	/// <summary>
	/// The HUD is shown only on view index 1, the card collection view, and only while
	/// GetNeedShowCardMatrix returns false. On views 0 and 2 it is hidden.
	/// </summary>
	public void SetupHud() {
		hud.SetActive(
			currentIndex != 0 &&
			currentIndex == 1 &&
			!Singleton<GameState>.Instance.GetNeedShowCardMatrix() &&
			!(currentIndex == LoadoutViewIndex && GameController.CurrentGameMode == GameController.GameMode.Mission)
		);
	}

	/// <summary>
	/// The hero change button is visible only on the first view.
	/// </summary>
	public void SetupHeroChangeButton() {
		heroChangeButton.gameObject.SetActive(currentIndex == 0);
	}

	public void PushTipDialog(string title, string desc) {
		tipDialog.Setup(title, desc);
		viewController.PushDialog(tipDialog);
	}

	/// <summary>
	/// Runs only on the first view. When a notice is pending and no custom sequence is active, it
	/// asks the server to check missing orders and then clears NeedShowNotice, so the check happens
	/// once until the flag is set again.
	/// </summary>
	public void SetupNoticeDialog() {
		if (currentIndex != 0) {
			return;
		}

		if (Singleton<GameState>.Instance.NeedShowNotice && !Singleton<CustomSequenceManager>.Instance.SequenceActiveting) {
			Singleton<GameController>.Instance.ServerHandler.CheckMissingOrder();
			Singleton<GameState>.Instance.NeedShowNotice = false;
		}
	}
	
	/// <summary>
	/// Callback for the SDK exit. The app quits only when success is true.
	/// </summary>
	private void CloseCallback (bool success){
		if(success){
			Application.Quit();
		}
	}
	
}
