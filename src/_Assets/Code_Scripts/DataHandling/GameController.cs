/*
 * Acts as the central per-session controller: it owns the game's service objects and moves the
 * player between menu, run and resync. The constructor builds the handlers and restores ad-counter
 * state from BoomPrefs, and LoadDataFromJson applies a server session response to tokens, meta
 * events, GameState, customizations and the selected cards. A run flows through GoToRunningScene
 * (ticket, analytics, scene load), HandleRunningStartResponse, RunningDone (submit results, return
 * to menu) and RunningResultsReceived (leaderboards and LastRunResults). Network, server and other
 * failures funnel into FatalErrorOccurred or ClientIsOutOfSync, which reset shared state and
 * reload the initialize or splash scene. Changes to card selection and loaded data are announced
 * through GameStateListeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Boomlagoon.Analytics.Event.Interface;
using System;
using System.Linq;

public class GameController : Singleton<GameController> {
	
	/// <summary>
	/// Raised by NotifyGameStateListeners after card selection, received cards or loaded session
	/// data change.
	/// </summary>
	public delegate void GameStateChanged();
	public event GameStateChanged GameStateListeners;
	
	private readonly SocialPictureCache pictureCache;
	private readonly FacebookHandler fbHandler;
	private readonly GameCenterHandler gcHandler;
	/// <summary>
	/// FatalErrorOccurred matches whole error strings against this set; a listed string is logged
	/// to analytics as a warning instead of an error, and any other wording, even a near match,
	/// counts as an error.
	/// </summary>
	private static readonly HashSet<string> stringsNotToReportAsErrors = new HashSet<string>() {
		"The Internet connection appears to be offline.",
		"A server with the specified hostname could not be found.",
		"Could not connect to the server.",
		"The network connection was lost.",
		"International roaming is currently off."
	};
	/// <summary>
	/// Set when a social provider finishes authenticating and cleared again on every
	/// NotifyGameStateListeners call.
	/// </summary>
	private ISocialEntry mMyOwnEntry = null;

	/// <summary>
	/// GameResumed compares the time spent suspended against this many minutes to decide whether a
	/// full resync is needed.
	/// </summary>
	public const int MinutesBeingSuspendedForResync = 60;

	/// <summary>
	/// When set, FatalErrorOccurred hands the error string to this delegate instead of showing an
	/// error dialog or resyncing.
	/// </summary>
	public System.Action<string> OverridingFatalErrorHandler { get; set; }
	public RegeneratingStorage GameTickets {
		get { return Singleton<GameState>.Instance.GameTickets; }
	}
	public string AccessToken { get; private set; }
	public string SessionToken { get; private set; }
	public string TestingGroup { get; private set; }
	public string ParseInstallationId { get; set; }
	public string UserID { get; private set; }
	public static string Platform {
		get { return "google"; }
	}
	/// <summary>
	/// Filled by LoadPlayerDetail; it keeps its previous value when a response has no heroCard key.
	/// </summary>
	public string PlayerDetailHeroCard;
	public Dictionary<string, int> PlayerDetailEquipedCards = new Dictionary<string, int>();
	public Dictionary<string, string> PlayerDetailCustomization = new Dictionary<string, string>();
	public static GameMode CurrentGameMode = GameMode.Mission;

	public bool IsResyncing { get; set; }
	/// <summary>
	/// Null from the start of a run, and after a resync, until RunningResultsReceived fills it.
	/// </summary>
	public Dictionary<string, float> LastRunResults { get; private set; }
	/// <summary>
	/// Null while a run starts; HandleRunningStartResponse replaces it with a list that is empty
	/// when the server sends no cardsUsedFirstTime.
	/// </summary>
	public List<string> CardsNotUsedPreviouslyIngame { get; private set; }
	public HashSet<CardDefinition> SelectedCards { get; private set; }
	public HashSet<CardDefinition> PreviouslySelectedCards { get; private set; }
	public Dictionary<string, string> SelectedCustomizations { get; private set; }
	public NetworkRequestHandler ServerHandler { get; private set; }
	public RequestHandler GameStateRequestHandler { get; private set; }

	public int TimesRanDuringSession { get; private set; }
	
	/**
	 * A list of new cards that have been unlocked but are not locally on the
	 * device yet. Used for showing the "New Cards Unlocked" dialog
	 * at the end of every run.
	 */
	public HashSet<string> NewCards { get; private set; }

	/**
	 * A list of cards that is fetched from the back-end upon log-in.
	 * Contains an indicator of wether a card has been "seen" before by the
	 * user or not. If it hasn't been seen, it's new, if it has been
	 * seen... it's not new...;P
	 */
	public HashSet<string> isNew { get; private set; }

	/// <summary>
	/// Receives the rewards found under missionStatus by CheckReceivedRewards.
	/// </summary>
	public PendingRewardsQueue PendingRewards { get; private set; }
	public WeeklyTournamentHandler WeeklyTournament { get; private set; }
	public MessagesHandler MessageHandler { get; private set; }
	public LoadingScreenHandler LoadingScreen { get; private set; }
	public CrossSceneNotifications Notifications { get; private set; }
	public CustomMetaEventHandler MetaEventsHandler { get; private set; }
	public GiftRequestHandler GiftRequestHandler { get; private set; }
	public DateTime TimeWhenStarted { get; private set; }
	public SocialController SocialController { get; private set; }
	public OfferManager OfferManager { get; private set; }
	public GameModifierController ModifierController { get; private set; }
	public ConsumableManager ConsumableManager { get; private set; }
	/// <summary>
	/// Reported in LastRunResults as changedCards, encoded as 1 for true and -1 for false.
	/// </summary>
	public bool CardsChangedBetweenRuns { get; set; }
	public UserMetaProfile MetaProfile { get; private set; }
	/// <summary>
	/// Captured in RunningDone for mission runs and reset to false by GoToRunningScene and
	/// ClientIsOutOfSync.
	/// </summary>
	public bool MissionCompletedLastRun { get; private set; }

	/// <summary>
	/// Both values default to 1 and are forwarded unchanged to the RunningDone request of either
	/// handler.
	/// </summary>
	public float scoreExtra = 1;
	public float coinExtra = 1;

	
	/// <summary>
	/// Lets LoadDataFromJson replace SelectedCards from the server once; it is cleared after that
	/// load and set again by the constructor and ClientIsOutOfSync.
	/// </summary>
	protected bool allowSelectedCardsResync = true;
	protected DateTime timeWhenSuspended;

	/// <summary>
	/// Starts far in the past so that, when nothing is saved in BoomPrefs, the first TryRefresh
	/// call sees more than a day elapsed and resets the counter.
	/// </summary>
	private DateTime LastRefreshReviveTime = new DateTime(1753, 1, 1);
	private DateTime LastRefreshAddHeartTime = new DateTime(1753, 1, 1);

	/// <summary>
	/// Count of ad revives used since the last refresh, kept between 0 and AdReviveMaxTime and
	/// persisted under the AdReviveTime key.
	/// </summary>
	private int AdReviveTime;
	private int AdReviveMaxTime = 10;

	/// <summary>
	/// Count of ad-granted hearts since the last refresh, capped at AdAddHeartMaxTime and persisted
	/// under the AdAddHeartTime key.
	/// </summary>
	private int AdAddHeartTime;
	private int AdAddHeartMaxTime = 10;

	/// <summary>
	/// The build order matters: GameState is touched first so GameTickets and OwnedCards exist,
	/// MetaProfile precedes OfferManager, ModifierController precedes ConsumableManager, and
	/// pictureCache precedes both social handlers that share it.
	/// </summary>
	public GameController()
	{
		GameState dummyToMakeSureGameStateIsInstantiated = Singleton<GameState>.Instance;
		
		AccessToken = null;
		SessionToken = null;

		LoadingScreen = new LoadingScreenHandler();
		
		TimeWhenStarted = DateTime.Now;
		
		MetaProfile = new UserMetaProfile();
		SelectedCards = new HashSet<CardDefinition>();
		PreviouslySelectedCards = new HashSet<CardDefinition>();
		SelectedCustomizations = new Dictionary<string, string>();
		ServerHandler = new NetworkRequestHandler();
		// Routes every otherwise unhandled HTTP network error from the dispatcher to
		// NetworkErrorOccurred.
		SceneSingleton<HttpRequestDispatcher>.Instance.DefaultOnNetworkErrorHandler = NetworkErrorOccurred;
		WeeklyTournament = new WeeklyTournamentHandler();
		NewCards = new HashSet<string>();
		isNew = new HashSet<string>();
		PendingRewards = new PendingRewardsQueue();
		pictureCache = new SocialPictureCache();
		OfferManager = new OfferManager(MetaProfile);
		ModifierController = new GameModifierController();
		ConsumableManager = new ConsumableManager(ModifierController);
		MessageHandler = new MessagesHandler();
		
		SocialController = new SocialController();
		fbHandler = new FacebookHandler(pictureCache);
		gcHandler = new GameCenterHandler(pictureCache);
		SocialController.AddProvider(fbHandler);
		SocialController.AddProvider(gcHandler);

		Notifications = new CrossSceneNotifications();
		MetaEventsHandler = new CustomMetaEventHandler();

		GiftRequestHandler = new GiftRequestHandler(Singleton<TimeManager>.Instance);
		
		allowSelectedCardsResync = true;
		timeWhenSuspended = DateTime.Now;

		// Wraps the server handler together with a local handler, so run requests can be served
		// locally when IsOnline is false and RunningDone can reach LocalRequestHandler directly
		// for exercise runs.
		GameStateRequestHandler = new RequestHandler(ServerHandler, new LocalRequestHandler(new LocalGameStateHandler()));

		// The saved strings were written with DateTime.ToString by the Refresh methods and are
		// read back with DateTime.Parse; each key missing from BoomPrefs leaves its field default
		// untouched.
		if(BoomPrefs.HasKey("LastRefreshReviveTime"))
		{
			LastRefreshReviveTime = DateTime.Parse(BoomPrefs.GetString("LastRefreshReviveTime"));
		}

		if(BoomPrefs.HasKey("AdReviveTime"))
		{
			AdReviveTime = BoomPrefs.GetInt("AdReviveTime");
		}

		if(BoomPrefs.HasKey("LastRefreshAddHeartTime"))
		{
			LastRefreshAddHeartTime = DateTime.Parse(BoomPrefs.GetString("LastRefreshAddHeartTime"));
		}

		if(BoomPrefs.HasKey("AdAddHeartTime"))
		{
			AdAddHeartTime = BoomPrefs.GetInt("AdAddHeartTime");
		}
	}

	/// <summary>
	/// The listeners are removed before they are added, so calling this more than once still leaves
	/// each provider with exactly one subscription per handler.
	/// </summary>
	public void InitializeSocialNetworks()
	{
		IEnumerable<ISocialProvider> providers = SocialController.GetAllProviders();
		foreach(ISocialProvider provider in providers)
		{
			provider.UserAuthenticationListeners -= SocialProviderAuthenticated;
			provider.UserAuthenticationListeners += SocialProviderAuthenticated;

			provider.FriendEntryStatusListeners -= RefreshWeeklyTournamentScore;
			provider.FriendEntryStatusListeners += RefreshWeeklyTournamentScore;
		}
		
		fbHandler.Initialize();
		gcHandler.Initialize();
	}
	
	public void AccumulateRunCount()
	{
		TimesRanDuringSession++;
	}

	/// <summary>
	/// Puzzle cards the player owns (level above 0) are skipped; every other card must be at the
	/// cards' max level. The method returns true only if at least one card was checked and none was
	/// below max, so an empty list, or one holding only owned puzzle cards, gives false.
	/// </summary>
	public bool AreAllCardsUpgraded() {
		bool foundUnupgradedCards = false;
		int maxLevel = Singleton<GameState>.Instance.GetCardsMaxLevel();
		foreach (CardDefinition definition in CardDefinitions.CardDefinitionsList) {
			if (definition.Type == CardDefinition.CardType.Puzzle && Singleton<GameState>.Instance.GetCardLevel(definition.ID) > 0) {
				continue;
			}
			if (Singleton<GameState>.Instance.GetCardLevel(definition.ID) < maxLevel) {
				return false;
			}
			foundUnupgradedCards = true;
		}
		return foundUnupgradedCards;
	}

	/// <summary>
	/// Classic and Mission runs cost one ticket; if UseItemFromStorage fails, the method returns
	/// before any state change, analytics or scene load. Exercise runs skip the ticket entirely.
	/// </summary>
	public void GoToRunningScene(bool showLoadingScreen = true)
	{
		if (CurrentGameMode == GameMode.Classic || CurrentGameMode == GameMode.Mission) {
			// Consume the ticket
			if (!Singleton<GameState>.Instance.GameTickets.UseItemFromStorage(1)) {
				return;
			}
		}
		
		LastRunResults = null;
		CardsNotUsedPreviouslyIngame = null;

		// Every active consumable is recorded with a quantity of 1 for the start request, and its
		// use is logged to analytics.
		Dictionary<ConsumablesStorage.ConsumableType, int> boughtConsumables = new Dictionary<ConsumablesStorage.ConsumableType, int>();
		foreach (ConsumablesStorage.ConsumableType consumableType in ConsumableManager.GetAllActiveConsumables()) {
			SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.PlayerUsedConsumable(consumableType);
			boughtConsumables[consumableType] = 1;
		}

		GameStateRequestHandler.StartRunning(SelectedCards, boughtConsumables);

		Singleton<EventController>.Instance.EventOccurred(GameEvent.GoingIngame, null);

		// These values feed only the RunStarted analytics below; gifts are counted only when some
		// social provider is logged in.
		int heartsLeft = GameTickets.CurrentAmountInStorage;
		int cardCount = GetOwnedCards().GetOwnedCardsCount();
		int giftCount = 0;
		if (SocialController.AnySocialProviderLoggedIn()) {
			// display the count of just gifts, send hearts are irrelevant
			Message.MessageType type = Message.MessageType.gift;
			List<Message> unreadGiftMessagesOfType = MessageHandler.GetMessagesOfType(type);
			giftCount = unreadGiftMessagesOfType == null ? 0 : unreadGiftMessagesOfType.Count;
		}

		if (CurrentGameMode == GameMode.Classic || CurrentGameMode == GameMode.Mission) {
			SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.RunStarted(heartsLeft, giftCount, 0, cardCount);
			if (CurrentGameMode == GameMode.Mission) {
				string ongoingSessionId = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission.LocalizationId;
				int ongoingSessionDifficulty = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission.Difficulty;
				SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.MissionAttempted(ongoingSessionId, ongoingSessionDifficulty);
				Singleton<GameState>.Instance.CurrentWeeklyMissions.SetMissionStartTime();
			}
		}

		// every event is supposed to come before going ingame,
		// this ensures that all events are dispatched
		Singleton<EventServerDispatcher>.Instance.SendEvents(true);

		// The scene load comes after the start request and the event flush so that they are issued
		// before the scene changes.
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_RunStarted");

		if (showLoadingScreen) {
			LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Transition).LoadSceneAsync("runner_view", null, true);
		}
		else {
			Application.LoadLevelAsync("runner_view");
		}
		
		// Cleared here so the menu does not treat the new run's outcome as a completed mission
		// until RunningDone sets it again.
		MissionCompletedLastRun = false;
	}
	
	/// <summary>
	/// The response is trusted to carry cardsUsedFirstTime as an array of strings when the key is
	/// present.
	/// </summary>
	public void HandleRunningStartResponse(JSONObject response)
	{
		CardsNotUsedPreviouslyIngame = new List<string>();
		if (response.ContainsKey("cardsUsedFirstTime")) {
			JSONArray jsonArray = response.GetArray("cardsUsedFirstTime");
			foreach(JSONValue jsonValue in jsonArray) {
				CardsNotUsedPreviouslyIngame.Add(jsonValue.Str);
			}
		}
	}
	
	/// <summary>
	/// Exercise runs leave missionData at 0, the friend ids null and eligibleForGifts false, and
	/// they are submitted only to the local handler; every other mode goes through
	/// GameStateRequestHandler with CurrentGameMode.
	/// </summary>
	public void RunningDone(Dictionary<IngameCollectables, int> collectablesGained, float distance) {
		int missionData = 0;
		bool missionCompleted = false;
		List<string> monsuIdsOfFriends = null;
		bool eligibleForGifts = false;
		bool continueBonusMission = false;

		List<int> cardLevels = new List<int>();
		foreach (CardDefinition card in SelectedCards) {
			cardLevels.Add(Singleton<GameState>.Instance.GetCardLevel(card.ID));
		}
		
		if (CurrentGameMode != GameMode.Exercise) {
			missionData = Singleton<GameState>.Instance.SerializeMissionData();
			monsuIdsOfFriends = SocialController.GetAllFriendsMonsuIds();
			eligibleForGifts = SocialController.AnySocialProviderLoggedIn();
		}

		// Mission completion and whether a bonus mission can continue are read before consumables
		// are cleared and the menu scene starts loading.
		if (CurrentGameMode == GameMode.Mission) {
			MissionCompletedLastRun = Singleton<GameState>.Instance.CurrentWeeklyMissions.IsCurrentMissionCompleted;
			MissionManager missionManager = Singleton<GameState>.Instance.CurrentWeeklyMissions;
			if (missionManager.CurrentActiveMission.IsBonusMission && missionManager.CheckIfBonusMissionIsCompletable(true)) {
				continueBonusMission = true;
			}
		}

		ConsumableManager.Clear();
		LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Transition).LoadSceneAsync("main_menu");
		
		if (CurrentGameMode == GameMode.Exercise) {
			GameStateRequestHandler.LocalRequestHandler.RunningDone(collectablesGained, eligibleForGifts, continueBonusMission, distance, missionData, SelectedCards, scoreExtra, coinExtra, monsuIdsOfFriends);
		} else {
			GameStateRequestHandler.RunningDone(CurrentGameMode, collectablesGained, eligibleForGifts, continueBonusMission, distance, missionData, SelectedCards, scoreExtra, coinExtra, monsuIdsOfFriends);
		}

		// The slot unlock status is refreshed from the server only while the handler is online.
		if (GameStateRequestHandler.IsOnline) {
			ServerHandler.UpdateSlotUnlockStatus(null);
		}
	}
	
	/// <summary>
	/// An aborted run is not submitted; after the event is raised, the client resyncs without
	/// showing the splash scene.
	/// </summary>
	public void RunningAborted() {
		Singleton<EventController>.Instance.EventOccurred(GameEvent.RunAborted, null);
		ClientIsOutOfSync(false, true);
	}
	
	/// <summary>
	/// A card with level 0 is treated as not owned and is rejected without notifying listeners.
	/// Re-adding a card that is already selected leaves the set unchanged but still notifies.
	/// </summary>
	public bool SelectCard(CardDefinition card)
	{
		if(Singleton<GameState>.Instance.OwnedCards.GetCardLevel(card.ID) == 0)
		{
			return false;
		}
		
		SelectedCards.Add(card);
		NotifyGameStateListeners();
		
		return true;
	}

	/// <summary>
	/// A null list is ignored. Ids already known to the owned-card manager are skipped, and any
	/// others are added to NewCards. Listeners are notified even when nothing new was added.
	/// </summary>
	public void CardsReceived(IList<string> cards)
	{
		if (cards == null) {
			return;
		}

		CardManager ownedCards = GetOwnedCards();

		foreach (string card in cards) {
			if (ownedCards.DoesCardEntryExist(card)) {
				// known card, ignore, handled by backend
			}
			else {
				NewCards.Add(card);
			}
		}
		
		NotifyGameStateListeners();
	}
	
	/// <summary>
	/// Listeners are notified only when the card was actually selected and has now been removed.
	/// </summary>
	public void DeselectCard(CardDefinition card)
	{
		if(!SelectedCards.Contains(card))
		{
			return;
		}
		
		SelectedCards.Remove(card);
		NotifyGameStateListeners();
	}

	/// <summary>
	/// As in SelectCard, cards with level 0 are not recorded.
	/// </summary>
	public void SavePreviousCards(CardDefinition previousRunCard)
	{		
		if(Singleton<GameState>.Instance.OwnedCards.GetCardLevel(previousRunCard.ID) == 0)
		{
			return;
		}
		PreviouslySelectedCards.Add(previousRunCard);
	}
	
	public void ClearPreviouslySelectedCards()
	{
		PreviouslySelectedCards.Clear();
	}
	
	public bool CompareWithPreviousCards(CardDefinition card){
		if(PreviouslySelectedCards.Contains(card)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns null for an id that is not in the definitions dictionary rather than throwing.
	/// </summary>
	public CardDefinition GetDefinitionForCardID(string id) {
		return CardDefinitions.CardDefinitionsDict.ContainsKey(id) ? CardDefinitions.CardDefinitionsDict[id] : null;
	}

	public CardManager GetOwnedCards()
	{
		return Singleton<GameState>.Instance.OwnedCards;
	}

	/// <summary>
	/// Reads the server's got object. Leaderboards receive floored values, for example a score of
	/// 1234.7 is reported as 1234, and every provider receives all four leaderboard types.
	/// </summary>
	public void RunningResultsReceived(JSONObject response, HashSet<CardDefinition> usedCards) {
		JSONObject runningResults = response.GetObject("got");
		int heartsLeft = GameTickets.CurrentAmountInStorage;
		int heartMessages = 0;
		// Unlike GoToRunningScene, gift messages are counted here only when the Facebook handler
		// is logged in.
		if (fbHandler.IsLoggedIn()) {
			// display the count of just gifts, send hearts are irrelevant
			Message.MessageType type = Message.MessageType.gift;
			List<Message> unreadGiftMessagesOfType = Singleton<GameController>.Instance.MessageHandler.GetMessagesOfType(type);
			heartMessages = unreadGiftMessagesOfType == null ? 0 : unreadGiftMessagesOfType.Count;
		}

		List<ILeaderboardProvider> leaderboards = SocialController.GetLeaderboardProviders();
		if (leaderboards.Count > 0) {
			float distance = (float) runningResults.GetNumber("distance");
			float score = (float) runningResults.GetNumber("score");
			float totalDistance = (float) runningResults.GetNumber("accumulatedDistance");
			int totalScore = (int) runningResults.GetNumber("accumulatedScore");
			foreach (ILeaderboardProvider leaderboard in leaderboards) {
				leaderboard.ReportScore(LeaderboardType.BestDistanceLeaderboard, Mathf.FloorToInt(distance));
				leaderboard.ReportScore(LeaderboardType.BestScoreLeaderboard, Mathf.FloorToInt(score));
				leaderboard.ReportScore(LeaderboardType.TotalDistanceLeaderboard, Mathf.FloorToInt(totalDistance));
				leaderboard.ReportScore(LeaderboardType.TotalScoreLeaderboard, Mathf.FloorToInt(totalScore));
			}
		}
		
		// Every value is stored as a float; the boolean flags are encoded as 1 for true and -1 for
		// false, so the highscore entry is 1 on a new best.
		Dictionary<string, float> lastRunResults = new Dictionary<string, float>();
		lastRunResults.Add("distance", (float) runningResults.GetNumber("distance"));
		lastRunResults.Add("gems", (float) runningResults.GetNumber("gems"));
		lastRunResults.Add("coins", (float) runningResults.GetNumber("coins"));
		lastRunResults.Add("diamonds", (float) runningResults.GetNumber("diamonds"));
		lastRunResults.Add("destruction", (float) runningResults.GetNumber("destruction"));
		lastRunResults.Add("score", (float) runningResults.GetNumber("score"));
		lastRunResults.Add("destructionScore", (float) runningResults.GetNumber("destructionScore"));
		lastRunResults.Add("distanceScore", (float) runningResults.GetNumber("distanceScore"));
		lastRunResults.Add("diamondScore", (float) runningResults.GetNumber("diamondScore"));
		lastRunResults.Add("highscore", runningResults.GetBoolean("highscore")?1:-1);
		lastRunResults.Add("changedCards", CardsChangedBetweenRuns ? 1 : -1);
		lastRunResults.Add("heartsLeft", heartsLeft);
		lastRunResults.Add("heartMessages", heartMessages);
		
		LastRunResults = lastRunResults;

		if (runningResults.GetBoolean("highscore")) {
			// The stored best score is the floored run score; for example, 980.9 becomes 980.
			Singleton<GameState>.Instance.BestScore = Mathf.FloorToInt(LastRunResults["score"]);
		}
		// Listeners receive a pair of the results dictionary and the cards used in the run.
		Singleton<EventController>.Instance.EventOccurred(GameEvent.RunningResultsReceived, Pair.Of(LastRunResults, usedCards));
		
		// While online, queued events are flushed and the weekly tournament scores are refreshed.
		if (GameStateRequestHandler.IsOnline) {
			Singleton<EventServerDispatcher>.Instance.SendEvents(true);
			RefreshWeeklyTournamentScore();
		}
		
		if (runningResults.ContainsKey("dailyMission")) {
		}
	}
	
	/// <summary>
	/// While a resync is in progress, further calls return at once unless forceResync is true.
	/// Otherwise the method resets server, run, meta-event, GameState, consumable, selection and
	/// picture-cache state, then loads either the splash scene or, through the transition loading
	/// screen, the initialize scene.
	/// </summary>
	public void ClientIsOutOfSync(bool showSplash = false, bool hideAllLoadingScreens = true, bool forceResync = false)
	{		
		if(IsResyncing && !forceResync)
		{
			return;
		}
		
		IsResyncing = true;
		ServerHandler.ResetState();
		LastRunResults = null;
		MissionCompletedLastRun = false;
		
		if (hideAllLoadingScreens) {
			LoadingScreen.HideAllLoadingScreens();
		}
		
		Singleton<CustomSequenceManager>.Instance.Reset();
		Time.timeScale = 1f;
		// The meta events are emptied here; LoadDataFromJson refills them from customIdentifiers
		// on the next session response.
		MetaEventsHandler.SetData(new Dictionary<string, int>());
		Singleton<CustomSequenceManager>.Instance.Reset();
		Singleton<GameState>.Instance.Reset();
		ConsumableManager.Clear();
		SelectedCards.Clear();
		SelectedCustomizations.Clear();
		if (pictureCache != null) {
			pictureCache.CleanupCache();
		}
		if(showSplash) {
			Application.LoadLevel("splash_scene");
		} else {
			// An ingame pause is lifted before the scene change because the pause is held on the
			// IngameController.
			if(SceneSingletonRequireExisting<IngameController>.DoesInstanceExist && SceneSingletonRequireExisting<IngameController>.Instance.Paused) {
				SceneSingletonRequireExisting<IngameController>.Instance.Paused = false;
			}
			LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Transition).LoadSceneAsync("initialize");
		}
		
		// Allows the next session response to restore the server's last used cards into the
		// selection that was just cleared.
		allowSelectedCardsResync = true;
	}

	/// <summary>
	/// With logErrorToAnalytics false, the error goes only to the local log. Here, text is a
	/// localization identifier for the dialog body. The dialog's callback resyncs; when neither a
	/// menu nor an ingame controller exists, the method forces an immediate resync instead.
	/// </summary>
	public void FatalErrorOccurred(string error, bool logErrorToAnalytics = true, string text = "GenericErrorDesc") {
		Logger.Error(error);
		if (logErrorToAnalytics && !stringsNotToReportAsErrors.Contains(error)) {
			SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.LogError(error, ErrorSeverity.Error);
		}
		else if (logErrorToAnalytics && stringsNotToReportAsErrors.Contains(error)) {
			SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.LogWarning(error, ErrorSeverity.Warning);
		}
		LoadingScreen.Abort();
		if (OverridingFatalErrorHandler != null) {
			OverridingFatalErrorHandler(error);
		} else {
			if (SceneSingletonRequireExisting<MainMenuController>.DoesInstanceExist) {
				LoadingScreen.HideAllLoadingScreens();
				SceneSingletonRequireExisting<MainMenuController>.Instance.ShowErrorDialog(UtilityFunctions.GetLocalizedStringForIdentifier(text), ()=>{ClientIsOutOfSync(false, true);});
			} else if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
				SceneSingletonRequireExisting<IngameController>.Instance.ShowErrorDialog(UtilityFunctions.GetLocalizedStringForIdentifier(text), ()=>{ClientIsOutOfSync(false, true);});
			} else {
				ClientIsOutOfSync(false, true, true);
			}
		}
	}

	/// <summary>
	/// The two listed codes are handed to LogOutFromFacebook; any other code becomes a fatal error
	/// such as "timeout: busy", with analytics logging turned off because the error was already
	/// logged above.
	/// </summary>
	public void ServerErrorOccurred(string code, string reason) {
		SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.LogError("Server error " + code + " occurred: " + reason, ErrorSeverity.Error);
		if (code == "fbMismatch" || code == "fbTokenInvalid") {
			SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.LogError("problem with facebook user, logging out...", ErrorSeverity.Error);
			Logger.Error("problem with facebook user, logging out...");
			LogOutFromFacebook();
		}
		else {
			FatalErrorOccurred(code + ": " + reason, false);
		}
	}
	
	/// <summary>
	/// Only errors that arrive while online are handled. If the player is eligible for offline
	/// mode, the handler switches offline and either resyncs through the splash scene (menu) or
	/// informs the ingame controller. If neither controller exists, or the player is not eligible,
	/// the method falls through to a fatal error such as "Network error [False]: timed out".
	/// </summary>
	public void NetworkErrorOccurred(string error, AbstractServiceRequest request) {
		if (GameStateRequestHandler.IsOnline) {
			if (IsEligibleForOfflineMode()) {
				GameStateRequestHandler.IsOnline = false;
				if (SceneSingletonRequireExisting<MainMenuController>.DoesInstanceExist) {
					ClientIsOutOfSync(true, true, true);
					return;
				} else if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
					SceneSingletonRequireExisting<IngameController>.Instance.UnhandledTransitionToOfflineStateOccurred();
					return;
				}
			}
			
			FatalErrorOccurred(string.Format("Network error [{0}]: {1}", IsEligibleForOfflineMode(), error.Trim()));
		}
	}

	/// <summary>
	/// Returns true only when the latest stored new-session response has a customIdentifiers key
	/// equal to the full type name of TutorialSequenceUpgradeCard; the value under that key is not
	/// checked, and a missing response gives false.
	/// </summary>
	public bool IsEligibleForOfflineMode()
	{
		JSONObject latestNewSessionResponse = GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.GetLatestNewSessionResponse();
		if(latestNewSessionResponse == null)
		{
			return false;
		}

		bool hasCompletedOffersSignup = false;
		string offersSignupIdentifier = typeof(TutorialSequenceUpgradeCard).ToString();

		if(latestNewSessionResponse.ContainsKey("customIdentifiers"))
		{
			JSONObject customIdentifiersObject = latestNewSessionResponse.GetObject("customIdentifiers");
			foreach(KeyValuePair<string, JSONValue> keyValue in customIdentifiersObject)
			{
				if(keyValue.Key == offersSignupIdentifier)
				{
					hasCompletedOffersSignup = true;
					break;
				}
			}
		}
		return hasCompletedOffersSignup;
	}
	
	/// <summary>
	/// Customizations are always cleared, but equipped cards are cleared only when the response has
	/// an equipments key.
	/// </summary>
	public void LoadPlayerDetail(JSONObject response)
	{
		PlayerDetailCustomization.Clear();
		
		if(response.ContainsKey("heroCard"))
		{
			PlayerDetailHeroCard = response.GetString("heroCard");
		}
		
		if(response.ContainsKey("equipments"))
		{
			PlayerDetailEquipedCards.Clear();
			JSONArray equippedArray = response.GetArray("equipments");
			foreach(JSONValue equipValue in equippedArray)
			{
				// Each entry is an id optionally followed by a colon and a level: "c7:3" gives c7
				// at level 3, and "c7" gives level 1. With more than one colon, only the part
				// before the first colon is used at level 1. A repeated id makes Dictionary.Add
				// throw, and a non-numeric level makes int.Parse throw.
				string line = equipValue.Str;
				string[] parts = line.Split(new char[] {':'});
				int level = 1;
				if (parts.Length == 2) {
					level = int.Parse(parts[1]);
				}
				PlayerDetailEquipedCards.Add(parts[0], level);
			}
		}

		if(response.ContainsKey("customization"))
		{
			JSONArray customizationArray = response.GetArray("customization");
			foreach(JSONValue customizationValue in customizationArray)
			{
				string itemId = customizationValue.Str;
				// The category comes from the item's definition, so a later item in the same
				// category replaces an earlier one.
				var itemDef = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(itemId);
				string category = itemDef.category;
				PlayerDetailCustomization[category] = itemId;
			}
		}	
		
	}

	/// <summary>
	/// The order matters: tokens and meta events are applied before GameState loads the response,
	/// time and customizations follow, and listeners are notified last, after rewards and messages
	/// have been queued.
	/// </summary>
	public void LoadDataFromJson(JSONObject response)
	{
		if(response.ContainsKey("sessionToken"))
		{
			SessionToken = response.GetString("sessionToken");
		}
		
		if(response.ContainsKey("testingGroup"))
		{
			TestingGroup = response.GetString("testingGroup");
			// The server's default group is stored as an empty string.
			if (TestingGroup.Equals("default")) {
				TestingGroup = string.Empty;
			}
		}

		if(response.ContainsKey("user"))
		{
			UserID = response.GetString("user");
		}
		
		if(response.ContainsKey("accessToken"))
		{
			AccessToken = response.GetString("accessToken");
			// The token is written to BoomPrefs only when it differs from the saved one.
			if (AccessToken != GetSavedAccessToken())
				SetSavedAccessToken(AccessToken);
		}
		
		//Create the metaevents object
		if (response.ContainsKey("customIdentifiers")) {
			JSONObject customIds = response.GetObject("customIdentifiers");
			Dictionary<string, int> metaevents = new Dictionary<string, int>();
			foreach (KeyValuePair<string, JSONValue> keyValue in customIds) {
				string customId = keyValue.Key;
				// Each identifier's value is truncated to an int; for example, 2.9 becomes 2. A
				// repeated key would make Add throw.
				int numericValue = (int) keyValue.Value.Number;
				metaevents.Add(customId, numericValue);
			}
			
			MetaEventsHandler.SetData(metaevents);
			// The sequence manager is initialized from the same handler that has just received the
			// data.
			Singleton<CustomSequenceManager>.Instance.Initialize(MetaEventsHandler);
		}
		
		Singleton<GameState>.Instance.LoadDataFromJson(response);
	
		if (response.ContainsKey("checkin")) {
			JSONObject checkIn = response.GetObject("checkin");
			Singleton<GameState>.Instance.ConfigurationData.LoadSigninProgress(checkIn);
		}

		if (response.ContainsKey("opEvents")) {
			JSONArray opEvents = response.GetArray("opEvents");
			foreach (JSONValue value in opEvents) {
				JSONObject opEvent = value.Obj;
				if (opEvent.ContainsKey("eventId")) {
					int eventId = (int)opEvent.GetNumber("eventId");
					// Only the op event with this exact id is passed to LoadTodaySignin; all other
					// events are ignored.
					if (eventId == 5000001) {
						Singleton<GameState>.Instance.ConfigurationData.LoadTodaySignin(opEvent);
					}
				}
			}
		}

		if(response.ContainsKey("gameState")) {
			JSONObject gameState = response.GetObject("gameState");
			if(gameState.ContainsKey("serverTime")) {
				string serverTimeString = gameState.GetString("serverTime");
				DateTime serverTime;
				// A server time that cannot be parsed is logged, and the time manager is left
				// unchanged.
				if(DateTime.TryParse(serverTimeString, out serverTime)) {	
					Singleton<TimeManager>.Instance.NormalizeTimeFromServerTime(serverTime);
				} else {
					Logger.Error("Failed to parse serverTimeString: " + serverTimeString);
				}
			}

			// update customizations
			foreach (string category in Singleton<GameState>.Instance.ConfigurationData.customizationItemCategories) {
				if (gameState.ContainsKey(category)) {
					string item = gameState.GetString(category);
					// Categories that are missing or empty keep their current selection instead of
					// being cleared.
					if (string.IsNullOrEmpty(item)) {
						continue;
					}
					SelectedCustomizations[category] = item;
				}
			}

			if(gameState.ContainsKey("equippedCard")) {
				Singleton<GameState>.Instance.EquippedCard = gameState.GetString("equippedCard");
			}
			// The server's last used cards replace the local selection only once per resync. Ids
			// that are empty, unknown or at level 0 are skipped, so the result can be smaller than
			// the server list.
			if(allowSelectedCardsResync) {
				if(gameState.ContainsKey("lastUsedCards")) {
					SelectedCards.Clear();
					JSONArray selectedCardsArray = gameState.GetArray("lastUsedCards");
					foreach(JSONValue selectedCardValue in selectedCardsArray) {
						string cardId = selectedCardValue.Str;
						if (string.IsNullOrEmpty(cardId)) {
							continue;
						}
						CardDefinition def = CardDefinitions.GetDefinitionForCardId(cardId);
						if(def != null) {
							if(Singleton<GameState>.Instance.OwnedCards.GetCardLevel(def.ID) == 0) {
								continue;
							}
							SelectedCards.Add(def);
						}
					}
				}
				allowSelectedCardsResync = false;
			}
		}
		
		// Check if JSON object contains info about rewards or something that must be shown to user at start
		CheckReceivedRewards( response );
		CheckMessages(response);
		
		NotifyGameStateListeners();
	}
	
	public void LogInToFacebook()
	{
		if(!fbHandler.IsSupported() || fbHandler.IsLoggedIn())
		{
			return;
		}
		 
	}
	
	public void LogOutFromFacebook()
	{
		if(!fbHandler.IsSupported() || !fbHandler.IsLoggedIn())
		{
			return;
		}
	}
	
	/// <summary>
	/// Tournament scores are refreshed only when all friends have been fetched, the handler is
	/// online, Facebook or Game Center is logged in and a session token exists. The fetch itself
	/// runs in MonsuIdsPopulated once the ids are ready.
	/// </summary>
	public void RefreshWeeklyTournamentScore()
	{
		if(!SocialController.HaveAllFriendsBeenFetched() || !GameStateRequestHandler.IsOnline)
		{
			return;
		}

		bool hasSessionToken = !string.IsNullOrEmpty(SessionToken);
		if (!(fbHandler.IsLoggedIn() || gcHandler.IsLoggedIn()) || !hasSessionToken) { return; }
		
		SocialController.PopulateMonsuIds(MonsuIdsPopulated);
	}
	
	private void MonsuIdsPopulated()
	{
		WeeklyTournament.FetchWeeklyTournamentScores(SocialController.GetAllFriendsMonsuIds());
	}

	public void SetSavedAccessToken(string token) {
		BoomPrefs.SetString("localToken", token);
	}

	/// <summary>
	/// Returns null when no token has ever been saved under the localToken key.
	/// </summary>
	public string GetSavedAccessToken() {
		return BoomPrefs.HasKey("localToken") ? BoomPrefs.GetString("localToken") : null;
	}

	public void SetSavedGameCenterId(string gcId) {
		BoomPrefs.SetString("gameCenter", gcId);
	}

	/// <summary>
	/// Returns null when no Game Center id has been saved.
	/// </summary>
	public string GetSavedGameCenterId() {
		return BoomPrefs.HasKey("gameCenter") ? BoomPrefs.GetString("gameCenter") : null;
	}
	
	private void LoadOfferBundleContents(JSONObject response) {
		Singleton<GameController>.Instance.OfferManager.LoadOfferBundleContents(response);
	}

	/// <summary>
	/// Every entry in missionStatus.reward becomes a Reward and is queued under the "reward" key; a
	/// missing key at either level adds nothing.
	/// </summary>
	public void CheckReceivedRewards(JSONObject json) {
		if (json.ContainsKey("missionStatus")) {
			JSONObject missionStatus = json.GetObject("missionStatus");
			if (missionStatus.ContainsKey("reward")) {
				JSONArray array = missionStatus.GetArray("reward");
				foreach (JSONValue value in array) {
					PendingRewards.AddPendingReward("reward", new Reward(value.Obj));
				}
			}
		}
	}

	/// <summary>
	/// Accepts a null response. Messages are refreshed only when the messages key is present.
	/// </summary>
	public void CheckMessages(JSONObject json) {
		if (json == null || !json.ContainsKey("messages")) {
			return;
		}

		MessageHandler.RefreshFromJson(json.GetArray("messages"));
	}
	
	public void GetUserProfileMetaData()
	{
		ServerHandler.GetUserMetaProfileData(LoadUserProfileMetaData);
	}
	
	public void UserMadePurchase(bool purchaseSuccessfull)
	{
		if(purchaseSuccessfull) {
			MetaProfile.PurchaseMade();
		}
	}

	public void GameSuspended() {
		timeWhenSuspended = DateTime.Now;
	}

	/// <summary>
	/// A resync happens only when the app was suspended for strictly more than 60 minutes; a gap of
	/// 61 minutes resyncs, and exactly 60.0 does not.
	/// </summary>
	public void GameResumed() {
		if((DateTime.Now.Subtract(timeWhenSuspended)).TotalMinutes > GameController.MinutesBeingSuspendedForResync) {
			ClientIsOutOfSync(false, true);
		}
	}

	/// <summary>
	/// Binding runs only for the Game Center provider while it is logged in, and only when its user
	/// id differs from the one saved locally. A light loading screen is shown before the bind
	/// request is sent.
	/// </summary>
	public void BindGameCenterWithCurrentUser(ISocialProvider provider) {
		if (gcHandler != provider || !gcHandler.IsLoggedIn()) {
			return;
		}
		ISocialEntry me = gcHandler.GetMe();
		string gcId = me.UserInformation.UserID;
		if (GetSavedGameCenterId() == gcId) {
			return;
		}
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
		ServerHandler.BindWithGameCenter(gcId, me.Name);
	}
	
	/// <summary>
	/// Saves the bound id so later BindGameCenterWithCurrentUser calls for the same user return
	/// early, then tells Game Center listeners that the status changed.
	/// </summary>
	public void AfterBindGameCenter() {
		if (gcHandler == null || !gcHandler.IsSupported()) {
			return;
		}
		SetSavedGameCenterId(gcHandler.GetMe().UserInformation.UserID);
		gcHandler.NotifyStatusChanged();
	}

	private void LoadUserProfileMetaData(JSONObject json)
	{
		MetaProfile.ParseMetaProfile(json);
	}

	protected void FacebookLogStatusChanged(bool logged, bool cancelled, int errorCode)
	{
	}

	/// <summary>
	/// The handler unsubscribes itself, so it runs once per provider for each
	/// InitializeSocialNetworks call. Friends are fetched only when the provider reports a
	/// logged-in user.
	/// </summary>
	private void SocialProviderAuthenticated(ISocialProvider provider) {
		provider.UserAuthenticationListeners -= SocialProviderAuthenticated;
		
		if(provider.IsLoggedIn()) {
			provider.FetchFriends();
		}
		
		mMyOwnEntry = provider.GetMe();
	}

	protected void NotifyGameStateListeners()
	{
		if(mMyOwnEntry != null)
		{
			mMyOwnEntry = null;
		}
		
		if (GameStateListeners != null) {
			GameStateListeners();
		}
	}
	
	public DateTime GetLastRefreshReviveTime()
	{
		return LastRefreshReviveTime;
	}
	
	/// <summary>
	/// Resets the revive counter once more than one full day has passed since the last refresh; for
	/// example, 25 hours gives about 1.04 days and triggers a reset, while 23 hours does not.
	/// </summary>
	public void TryRefreshReviveTime()
	{		
		if((DateTime.Now.Subtract(LastRefreshReviveTime).TotalDays) > 1)
		{
			RefreshReviveTime();
		}
	}
	
	/// <summary>
	/// The timestamp and counter are written together and saved immediately, so a restart restores
	/// both.
	/// </summary>
	public void RefreshReviveTime()
	{
		LastRefreshReviveTime = DateTime.Now;
		AdReviveTime = 0;
		BoomPrefs.SetString("LastRefreshReviveTime", LastRefreshReviveTime.ToString());
		BoomPrefs.SetInt("AdReviveTime", AdReviveTime);
		BoomPrefs.Save();
	}
	
	public bool CanAdRevive()
	{
		return false;
	}
	
	public void OnPlayAdRevived()
	{
		// The count is capped at AdReviveMaxTime, so a call at 10 leaves it at 10.
		AdReviveTime = Mathf.Min(AdReviveTime + 1, AdReviveMaxTime);
		BoomPrefs.SetInt("AdReviveTime", AdReviveTime);
		BoomPrefs.Save();
	}
	
	public DateTime GetLastRefreshAddHeartTime()
	{
		return LastRefreshAddHeartTime;
	}
	
	/// <summary>
	/// Uses the same more-than-one-day rule as TryRefreshReviveTime, applied to the heart counter.
	/// </summary>
	public void TryRefreshAddHeartTime()
	{		
		if((DateTime.Now.Subtract(LastRefreshAddHeartTime).TotalDays) > 1)
		{
			RefreshAddHeartTime();
		}
	}
	
	public void RefreshAddHeartTime()
	{
		LastRefreshAddHeartTime = DateTime.Now;
		AdAddHeartTime = 0;
		BoomPrefs.SetString("LastRefreshAddHeartTime", LastRefreshAddHeartTime.ToString());
		BoomPrefs.SetInt("AdAddHeartTime", AdAddHeartTime);
		BoomPrefs.Save();
	}
	
	/// <summary>
	/// Allowed only while fewer than AdAddHeartMaxTime ads have been watched since the last refresh
	/// and the ad SDK reports an ad ready to play.
	/// </summary>
	public bool CanAdAddHeart()
	{
		bool canAdd = (AdAddHeartTime < AdAddHeartMaxTime) 
							&& 
							(VkSdk.Instance.IsAdReady());
		
		return canAdd;
	}
	
	public void OnPlayAdAddHeart()
	{
		// The count is capped at AdAddHeartMaxTime and persisted at once.
		AdAddHeartTime = Mathf.Min(AdAddHeartTime + 1, AdAddHeartMaxTime);
		BoomPrefs.SetInt("AdAddHeartTime", AdAddHeartTime);
		BoomPrefs.Save();
	}

	/// <summary>
	/// Normal and OpenEndedRun share the values of Mission and Classic, so any comparison against
	/// Mission or Classic also matches these aliases.
	/// </summary>
	public enum GameMode : byte { Classic = 0, Mission = 1, Exercise = 2, Normal = Mission, OpenEndedRun = Classic }
}
