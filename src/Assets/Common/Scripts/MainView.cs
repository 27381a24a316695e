/*
 * Drives the main menu screen. Start turns on one of three sub-views (social-logged-in, not logged
 * in, or offline) and hooks click handlers onto whichever buttons are assigned. Play buttons only
 * record a game mode. Other buttons push a dialog straight away or first ask the server handler
 * for fresh data. For those server requests a light loading screen is shown, and the dialog is
 * pushed from the callback when it reports success. OnEnable and OnDisable show and hide the
 * shared hero visuals. OnEnable also re-checks social login to lock or unlock selected inputs.
 */
using UnityEngine;

public class MainView : SwitchableView {

	/// <summary>
	/// Start only turns one of these three views on and never turns any of them off, so their
	/// starting active state comes from the scene.
	/// </summary>
	public GameObject nonFbView;
	public GameObject fbView;
	public GameObject offlineView;

	public Transform heroVisualsPosition;
	public Transform walkingCompanionPosition;
	public Transform flyingCompanionPosition;

	public BasicUIButton cardShopButton;
	public BasicUIButton cardMatrixLayoutButton;
	public CardShop cardShop;
	public CardView cardView;
    public	DialogManager Controller;
	/// <summary>
	/// Every OnEnable sets InputEnabled on each of these to the current social login state, so a
	/// login made while the view is hidden takes effect on the next show.
	/// </summary>
	public BasicInputReceiver[] elementsToDisableInputWhenNoFb;
	public HeroVisualsHandler herovisuals;
	public ToggleAnimationsAndIndicatorsButton settingsButton;
	public MenuPlayButton ClassicPlay;
	public MenuPlayButton MissionPlay;
	public MenuPlayButton ExercisePlay;
	public MenuPlayButton OfflinePlay;
	public BasicUIButton heroChooseButton;
	public BasicDialog heroChooseDialog;
	public BasicUIButton BlackMarketButton;
	public BasicDialog BlackMarketdialog;
	public GrayOnDisableButton SigninButton;
	public BasicDialog SigninDialog;
	public GrayOnDisableButton MonthCardButton;
	public BasicDialog MonthCardDialog;
	public GrayOnDisableButton OnSaleButton;
	/// <summary>
	/// A dialog name, not a BasicDialog reference, handed to the same PushDialog used for the other
	/// dialogs.
	/// </summary>
	public string OnSaleDialog;
	public BasicUIButton AboutButton;
	public BasicDialog AboutDialog;
	public BasicUIButton MoreGameButton;
	/// <summary>
	/// Guards against double clicks. Each flag is cleared when its request is sent and set again in
	/// that request's callback, so further clicks are ignored until the server answers.
	/// </summary>
	private bool canClickMonthCardButton = true;
	private bool canClickSigninButton = true;

	protected override void Start() {
		base.Start();

		// Online is checked first, so the offline view wins even if a social provider is still
		// logged in.
		if (Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline) {
			if (Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn()) {
				fbView.SetActive(true);
			} else {
				nonFbView.SetActive(true);
				
			}
		} else {
			offlineView.SetActive(true);
		}

		// Each subscription is skipped when its button is not assigned in the scene, so any button
		// can be left out of a layout.
		if (ClassicPlay != null) {
			ClassicPlay.InputReceiverClickedListeners += HandleClassicPlayButtonClicked;
		}
		if (MissionPlay != null) {
			MissionPlay.InputReceiverClickedListeners += HandleMissionPlayButtonClicked;
		}
		if (ExercisePlay != null) {
			ExercisePlay.InputReceiverClickedListeners += HandleExercisePlayButtonClicked;
		}
		// The offline button reuses the exercise handler, so offline play runs in Exercise mode.
		if (OfflinePlay != null) {
			OfflinePlay.InputReceiverClickedListeners += HandleExercisePlayButtonClicked;
		}
		if (SigninButton != null) {
			SigninButton.InputReceiverClickedListeners += SigninButtonClicked;
		}
		if (MonthCardButton != null) {
			MonthCardButton.InputReceiverClickedListeners += MonthCardButtonClicked;
		}
		if (heroChooseButton != null) {
			heroChooseButton.InputReceiverClickedListeners += HeroChooseButtonClicked;
		}
		if (BlackMarketButton != null) {
			BlackMarketButton.InputReceiverClickedListeners += BlackMarketClicked;
		}
		if (OnSaleButton != null) {
			OnSaleButton.InputReceiverClickedListeners += OnSaleClicked;
		}
		

		if (cardShopButton != null) {
			cardShopButton.InputReceiverClickedListeners += CardShopButtonClicked;
		}
		if (MoreGameButton != null) {
			MoreGameButton.InputReceiverClickedListeners += MoreGameButtonClicked;
		}
		if (AboutButton != null) {
			AboutButton.InputReceiverClickedListeners += AboutButtonClicked;
		}
		if (cardMatrixLayoutButton != null) {
			cardMatrixLayoutButton.InputReceiverClickedListeners += CardMatrixLayoutButtonClicked;
		}
	}
	
	/// <summary>
	/// Removes handlers from the play, sale, about and card-layout buttons, using the same null
	/// checks as Start.
	/// </summary>
	protected void OnDestroy() {
		if (ClassicPlay != null) {
			ClassicPlay.InputReceiverClickedListeners -= HandleClassicPlayButtonClicked;
		}
		if (MissionPlay != null) {
			MissionPlay.InputReceiverClickedListeners -= HandleMissionPlayButtonClicked;
		}
		if (ExercisePlay != null) {
			ExercisePlay.InputReceiverClickedListeners -= HandleExercisePlayButtonClicked;
		}
		if (OfflinePlay != null) {
			OfflinePlay.InputReceiverClickedListeners -= HandleExercisePlayButtonClicked;
		}
		if (OnSaleButton != null) {
			OnSaleButton.InputReceiverClickedListeners -= OnSaleClicked;
		}
		if (AboutButton != null) {
			AboutButton.InputReceiverClickedListeners -= AboutButtonClicked;
		}
		if (cardMatrixLayoutButton != null) {
			cardMatrixLayoutButton.InputReceiverClickedListeners -= CardMatrixLayoutButtonClicked;
		}
	}

	/// <summary>
	/// Only writes the static game mode. Whatever starts the game reads this value later.
	/// </summary>
	private void HandleExercisePlayButtonClicked(BasicInputReceiver clickedButton) {
		GameController.CurrentGameMode = GameController.GameMode.Exercise;
	}

	
	private void HandleMissionPlayButtonClicked(BasicInputReceiver clickedButton) {
		GameController.CurrentGameMode = GameController.GameMode.Mission;
	}
	
	private void HandleClassicPlayButtonClicked(BasicInputReceiver clickedButton) {
		GameController.CurrentGameMode = GameController.GameMode.Classic;
	}

	private void MoreGameButtonClicked(BasicInputReceiver clickedButton){
		VkSdk.Instance.MoreGameButtonClicked();
	}

	/// <summary>
	/// Sign-in flow: drop the click if a request is pending, show the light loading screen, then
	/// ask the server for sign-in progress for the current user with PushSigninDialog as the
	/// callback.
	/// </summary>
	private void SigninButtonClicked(BasicInputReceiver clickedButton) 
	{
		if(!canClickSigninButton){
			return;
		}
		canClickSigninButton = false;
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		Singleton<GameController>.Instance.ServerHandler.UpdateSigninProgress(
			Singleton<GameController>.Instance.UserID, PushSigninDialog);
	}


	private void OnSaleClicked(BasicInputReceiver clickedButton)
	{
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		Singleton<GameController>.Instance.ServerHandler.UpdateOnSale(
			Singleton<GameController>.Instance.UserID, PushOnSaleDialog);
	}


	/// <summary>
	/// Hides the loading screen whatever the result. The sale dialog is pushed by name only when
	/// the server reports true.
	/// </summary>
	private void PushOnSaleDialog(bool org)
	{
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		if (org) {
			Controller.PushDialog(OnSaleDialog);
		}
	}

	/// <summary>
	/// The guard flag is reset before the success check, so a failed request also lets the button
	/// be clicked again.
	/// </summary>
	private void PushSigninDialog(bool success) {
		canClickSigninButton = true;
		if (success) {
			Controller.PushDialog(SigninDialog);
		}
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
	}
	private void HeroChooseButtonClicked(BasicInputReceiver clickedButton)
	{
		Controller.PushDialog(heroChooseDialog);
	}



	private void BlackMarketClicked(BasicInputReceiver clickedButton)
	{
		// Repeats the null check even though the handler is only subscribed on a non-null button.
		if(BlackMarketButton != null) {
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		
			Singleton<GameController>.Instance.ServerHandler.UpdateBlackMarketItem(
			Singleton<GameController>.Instance.UserID, PushBlackMarketDialog);
		}
	}

	/// <summary>
	/// Pushes the black market dialog and hides the loading screen, both only when obj is true.
	/// </summary>
	private void PushBlackMarketDialog(bool obj)
	{
		if (obj) {
			Controller.PushDialog(BlackMarketdialog);
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		}
	}



	/// <summary>
	/// Moves the shared hero visuals to this view's anchor points. The two companions are addressed
	/// by their string keys. It then resets customizations, shows the visuals and shows active
	/// boosters.
	/// </summary>
	protected override void OnEnable() {
		base.OnEnable();
		
		if (herovisuals != null) {
			herovisuals.SetVisualsPosition(heroVisualsPosition);
			herovisuals.SetExternalVisualPosition("flyingCompanion", flyingCompanionPosition);
			herovisuals.SetExternalVisualPosition("walkingCompanion", walkingCompanionPosition);
			herovisuals.ResetCustomizations(null);
			herovisuals.gameObject.SetActive(true);
			herovisuals.ShowCurrentActiveBoosters(null);
		}

		// Reports the view to analytics under the name returned by GetViewName.
		SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.OpenedNewView(GetViewName());

		if (elementsToDisableInputWhenNoFb != null) {
			bool fbLoggedIn = Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn();
			
			foreach (var i in elementsToDisableInputWhenNoFb) {
				i.InputEnabled = fbLoggedIn;
			}
		}
		if (Singleton<GameState>.Instance.ConfigurationData.IsSigned()) {
			// Finds the notification badge by a child path relative to the sign-in button and
			// hides it once the configuration reports the user as signed in.
			SigninButton.transform.Find("anime_parent/notification_indicator_2").gameObject.SetActive(false);
		}
	}
	
	protected override void OnDisable() {
		base.OnDisable();

		// Mirrors OnEnable so the shared hero visuals stay hidden while another view is shown.
		if (herovisuals != null) {
			herovisuals.gameObject.SetActive(false);
		}
	}

	public override string GetViewName() {
		// Returns the type's full name, "MainView", as it has no namespace.
		return typeof(MainView).ToString();
	}

	private void CardShopButtonClicked(BasicInputReceiver ir) {
		// Pushed through MainMenuController's view controller rather than through Controller. The
		// bought-cards handler is set right after the push.
		SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.PushDialog(cardShop);
		cardShop.SetCustomCardsBoughtHandler(CardsBought);
	}

	/// <summary>
	/// Receives the IDs of bought cards. It marks each ID as not yet known, with value 1, so
	/// duplicates collapse: ["a","a","b"] gives two entries. It then starts the new-card sequence
	/// and switches to the card collection view. Finally it clears the not-yet-known set by passing
	/// null.
	/// </summary>
	private void CardsBought(System.Collections.Generic.List<string> c) {


		System.Collections.Generic.Dictionary<string, int> cardsNowObtain = new System.Collections.Generic.Dictionary<string, int>();
		foreach (string s in c) {
			cardsNowObtain[s] = 1;
		}
		cardView.SetCardsNotYetKnown(cardsNowObtain);
		cardView.DoNewCardsSequence(c);

		SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(MainMenuController.CardCollectionViewIndex);
		cardView.SetCardsNotYetKnown(null);
	}

	private void PushMonthCardDialog(bool success) {
		canClickMonthCardButton = true;
		if (success) {
			Controller.PushDialog(MonthCardDialog);
		}
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
	}
	/// <summary>
	/// Same guard pattern as sign-in, but the server request is started before the loading screen
	/// is shown.
	/// </summary>
	private void MonthCardButtonClicked(BasicInputReceiver clikedButton)
	{
		if(!canClickMonthCardButton){
			return;
		}
		canClickMonthCardButton = false;
		Singleton<GameController>.Instance.ServerHandler.UpdateMonthCardProgress(
			Singleton<GameController>.Instance.UserID, PushMonthCardDialog);
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
	}

	private void SetupSaleMarketButton() {
		if (OnSaleButton != null) {
			OnSaleButton.gameObject.SetActive(Singleton<GameState>.Instance.ConfigurationData.saleMarketTime <= 3);
		}
	}

	private void AboutButtonClicked(BasicInputReceiver clickedButton)
	{
		// The dialog is optional. The click does nothing when none is assigned.
		if(AboutDialog != null) {
			Controller.PushDialog(AboutDialog);
		}
	}

	/// <summary>
	/// Sets the state flag that asks for the matrix card layout, then advances MainMenuController
	/// to its next view. Both steps are skipped when cardView is not assigned.
	/// </summary>
	private void CardMatrixLayoutButtonClicked(BasicInputReceiver clikedButton) {
		if (cardView != null) {
			Singleton<GameState>.Instance.SetNeedShowCardMatrix(true);
			SceneSingletonRequireExisting<MainMenuController>.Instance.NextView();
		}
	}
}
