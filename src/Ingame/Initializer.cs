/*
 * Drives app launch: it sets up the screen, starts SDK initialization and chooses an online or
 * offline start from the current network status. Online, DoAppStart waits frame by frame until
 * every registered requirement passes, the SDK flag among them, and then logs in. A successful
 * login sends the app-start request, whose response loads configuration and game data and sets
 * gameDataInitialized. WaitForInitializeReady waits for that flag and for the server handler
 * before loading the main menu. Offline, a session response cached by an earlier online start is
 * loaded instead, and fatal server errors during launch also lead back to that offline path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class Initializer : MonoBehaviour 
{
	public delegate bool Requirement();

	public Camera rtTestCamera;
	public ForceUpdateDialog forceUpdateDialog;
	public NoConnectionDialog noConnectionDialog;
	public MaintenanceModeDialog maintenanceModeDialog;
	public FatalServerErrorDialog fatalErrorDialog;

	protected bool gameDataInitialized;

	private List<Requirement> appStartRequirements = new List<Requirement>();

	protected bool mVkSdkInitialized = false;

	private void Awake()
	{
		if (ScreenLogger.Instance != null) {
			ScreenLogger.Instance.Log("EndAdditive initialize : " + Time.realtimeSinceStartup.ToString());
		}

		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 1;
		// Allows rotation only between the two landscape orientations.
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
	}

	private void Start()
	{
		BackButtonManager.Instance.Reset();
		// The SDK requirement is registered before InitSDK, so DoAppStart cannot pass its wait
		// until OnSdkInit reports success.
		AddAppStartRequirement(VkSdkInitRequirement);
		VkSdk.Instance.InitSDK(OnSdkInit, OnSdkRelog);
		// Runs synchronously: NetworkCheckDone is called at once with the handler's current
		// IsOnline value.
		CheckInternetConnectivity();
	}

	private void OnDestroy() {
		// Removing a delegate that was never subscribed has no effect in C#, so this is harmless
		// either way.
		Singleton<GameController>.Instance.GameStateRequestHandler.NetworkStatusListeners -= NetworkCheckDone;
	}

	private bool VkSdkInitRequirement() {
		return mVkSdkInitialized;
	}

	private void OnSdkInit(bool flag) {
		// A false flag leaves mVkSdkInitialized unset, so DoAppStart keeps waiting.
		if (flag) {
			mVkSdkInitialized = true;
		}
	}

	private void OnSdkRelog(bool flag) {
		// Any relog notice from the SDK marks the client as out of sync, whatever its flag says.
		Singleton<GameController>.Instance.ClientIsOutOfSync(true, true, true);
	}

	private void OnLoginCallback(bool flag, int channelId, string userName, string userId, string token) {
		// On success the request goes out and WaitForInitializeReady starts at once, polling until
		// the response handler sets gameDataInitialized; on failure login is retried one frame
		// later, with no retry limit here.
		if (flag) {
			SendAppStartRequest();
			StartCoroutine(WaitForInitializeReady());
		} else {
			StartCoroutine(WaitOneFrameForRelogin());
		}
	}

	private IEnumerator WaitOneFrameForRelogin() {
		yield return null;
		VkSdk.Instance.Login(OnLoginCallback);
	}

	private bool CheckAndHandlerSdkAuthError(JSONObject response) {
		string errorCode;
		string errorMessage;
		NetworkRequestHandler.ParseErrorFromResponse(response, out errorCode, out errorMessage);
		// True only for the exact code sdkVerifyFailed; a response without that code gives false.
		return errorCode == "sdkVerifyFailed";
	}

	private void SendAppStartWithSdkRequest(int channelId, string userName, string userId, string token) {
		AppStartServiceWithSdkRequest request = new AppStartServiceWithSdkRequest(channelId, userName, userId, token, 
			Singleton<GameController>.Instance.ParseInstallationId);
		SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(HandleAppStartResponseOnline, request);
	}

	private void CheckInternetConnectivity()
	{
		if (Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline) {
			NetworkCheckDone(true);
		} else {
			NetworkCheckDone(false);
		}
	}

	private void NetworkCheckDone(bool isConnected) {
		// Unsubscribing first means a later network status change does not run the launch again.
		Singleton<GameController>.Instance.GameStateRequestHandler.NetworkStatusListeners -= NetworkCheckDone;

		LocalGameState localState = Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.GetLocalGameState();
		if (localState == null) {
			// When the state is null at this point, all pending requests will be removed. So we have to reinitialize it.
			Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.InitializeLocalState();
		}

		if (isConnected) {
			StartCoroutine(DoAppStart());
		} else {
			// The offline start reuses the last app-start response stored by
			// HandleAppStartResponseOnline; this may be null if none was stored.
			JSONObject response = Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.GetLatestNewSessionResponse();
			HandleAppStartResponseOffline(response);
		}
	}

	private void SyncLocalDataAndContinueWithLaunch() {
		LocalGameState localState = Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.GetLocalGameState();
		// Having no pending local state counts as a successful sync.
		if (localState == null) {
			LocalDataSyncDone(true);
		} else {
			Singleton<GameController>.Instance.ServerHandler.SyncLocalGameState(localState, LocalDataSyncDone);
		}
	}

	private void LocalDataSyncDone(bool succeeded) {
		if (succeeded) {
			// Local state is cleared only after the server accepted it; a failed sync keeps it and
			// falls back to the offline start.
			Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.ClearLocalGameState();
			StartCoroutine(DoAppStart());
		} else {
			NetworkCheckDone(false);
		}
	}

	private IEnumerator DoAppStart() {
		// IsResyncing stays true until WaitForInitializeReady or the offline handler clears it.
		Singleton<GameController>.Instance.IsResyncing = true;

		//wait until all requirements are passed
		bool allRequirementsPassed;
		do {
			// Yields before the first check, so login happens one frame later at the earliest,
			// even when every requirement already passes.
			yield return null;
			allRequirementsPassed = true;
			foreach (Requirement requirement in appStartRequirements) {
				if (!requirement()) {
					allRequirementsPassed = false;
					break;
				}
			}
		}
		while(!allRequirementsPassed);

		// During launch, fatal server errors go to the dialog here; WaitForInitializeReady removes
		// this override once start-up is done.
		Singleton<GameController>.Instance.OverridingFatalErrorHandler = 
			FatalServerErrorOccurred;

		VkSdk.Instance.Login(OnLoginCallback);
	}

	private void SendAppStartRequest()
	{
		// Falls back to the saved token when the controller holds none in memory.
		string uniqueAccessToken = Singleton<GameController>.Instance.AccessToken;
		if (uniqueAccessToken == null) {
			uniqueAccessToken = Singleton<GameController>.Instance.GetSavedAccessToken();
		}
		Singleton<GameController>.Instance.InitializeSocialNetworks();
		FacebookHandler fb = Singleton<GameController>.Instance.SocialController.GetProvider<FacebookHandler>(SocialUserInformation.SocialNetworkIdentifier.Facebook);
		string fbAccessToken = null;
		AppStartServiceRequest request = new AppStartServiceRequest(uniqueAccessToken, fbAccessToken, Singleton<GameController>.Instance.ParseInstallationId);
		SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(HandleAppStartResponseOnline, request);
	}

	private IEnumerator WaitForInitializeReady()
	{
		NetworkRequestHandler sh = Singleton<GameController>.Instance.ServerHandler;
		// Both conditions are needed: game data comes from the app-start response, while IsReady
		// depends on the server handler initialization started in that same handler.
		while (!gameDataInitialized || !sh.IsReady) {
			yield return null;
		}
		Singleton<GameController>.Instance.OverridingFatalErrorHandler = null;
		Singleton<GameController>.Instance.IsResyncing = false;
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_GameStarted");
		bool tutorialActive = Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive(typeof(IngameTutorialSequence).ToString());
		// While the first-run tutorial sequence is active, this scene is kept; the main menu loads
		// only otherwise.
		if (tutorialActive) {
			yield break;
		}
		if (ScreenLogger.Instance != null) {
			ScreenLogger.Instance.Log("StartLoad Main_Menu : " + Time.realtimeSinceStartup.ToString());
		}
		Application.LoadLevel("main_menu");
	}

	private bool CheckForForcedUpdate(JSONObject response) {
		return IsErrorCodeFound(response, "version");
	}

	private bool CheckForMaintenance(JSONObject response) {
		return IsErrorCodeFound(response, "maintenance");
	}

	private bool IsErrorCodeFound(JSONObject response, string errorCodeToCheck) {
		string errorCode;
		string errorMessage;
		NetworkRequestHandler.ParseErrorFromResponse(response, out errorCode, out errorMessage);
		// Only an exact match counts; a response with no error code yields false.
		if (errorCode == null) {
			return false;
		}
		if (errorCode != errorCodeToCheck) {
			return false;
		}
		return true;
	}

	private void FatalServerErrorOccurred(string reason) {
		fatalErrorDialog.Show(reason, OnFatalErrorPromptConfirmed);
	}

	private void OnFatalErrorPromptConfirmed() {
		// Clears the flag that WaitForInitializeReady waits on, then takes the offline start path
		// with the cached response.
		gameDataInitialized = false;
		NetworkCheckDone(false);
	}

	private void HandleAppStartResponseOnline(JSONObject response)
	{
		// Checks run in order: forced update, then maintenance, then generic failure. Each one
		// shows its own dialog or takes its own action and returns before any data is loaded.
		if (CheckForForcedUpdate(response)) {
			Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);
			if (response.ContainsKey("error")) {
				JSONObject errorObj = response.GetObject("error");
				if (errorObj.ContainsKey("message")) {
					string errorMessage = errorObj.GetString("message");
					// The update URL is whatever follows the last [URL] marker, and the marker
					// must not sit at index 0; for "abc[URL]xyz" the index is 3 and Substring(8)
					// gives "xyz".
					int index = errorMessage.LastIndexOf("[URL]");
					if (index > 0) {
						string url = errorMessage.Substring(index + 5);
						Debug.Log("Update Url: " + url);
						forceUpdateDialog.urlToOpen = url;
					}
				}
			}
			forceUpdateDialog.gameObject.SetActive(true);
			forceUpdateDialog.enabled = true;
			return;
		}
		else if (CheckForMaintenance(response)) {
			Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);
			maintenanceModeDialog.gameObject.SetActive(true);
			maintenanceModeDialog.enabled = true;
			return;
		}
		else if (!NetworkRequestHandler.CheckForSuccess(response, false)) {
			Logger.Error("Failed game initialization with response: "
				+ (response == null ? string.Empty : response.ToString()));
			// Facebook authentication errors log the user out and resend the request; any other
			// failure quits the application.
			if (CheckAndHandleAuthenticationError(response)) {
				SendAppStartRequest();
				return;
			}
			Application.Quit();
			return;
		}

		// Caching this response is what lets a later offline start load the same configuration.
		Singleton<GameController>.Instance.GameStateRequestHandler.LocalRequestHandler.LocalGameStateHandler.SetLatestNewSessionResponse(response);

		// Settings must be loaded before InitializeAfterDataLoaded and the controller's data load
		// that follow.
		Singleton<GameState>.Instance.ConfigurationData.LoadDataFromJson(response.GetObject("settings"));
		if (response.ContainsKey("firstCharge")) {
			Singleton<GameState>.Instance.ConfigurationData.LoadFirstChargeProgress(response.GetObject("firstCharge"));
		}
		Singleton<GameState>.Instance.InitializeAfterDataLoaded();
		Singleton<GameController>.Instance.LoadDataFromJson(response);
		// Setting this flag releases WaitForInitializeReady once the server handler is also ready.
		gameDataInitialized = true;

		Singleton<GameController>.Instance.ServerHandler.Initialize(ServerHandlerInitializationDone);

		//Notice
		if (response.ContainsKey("announcements")) {
			Singleton<GameState>.Instance.ConfigurationData.LoadNotices(response.GetArray("announcements"));
		}

		// The analytics user and session are set before the new-user event is logged and queued
		// events are sent.
		Boomlagoon.Monsu.Analytics.MonsuAnalytics.Instance.SetUser(response.GetString("user"));
		Boomlagoon.Monsu.Analytics.MonsuAnalytics.Instance.StartSession();
		Singleton<GameController>.Instance.GetUserProfileMetaData();
		if (response.ContainsKey("newUser") && response.GetBoolean("newUser")) {
			Boomlagoon.Monsu.Analytics.MonsuAnalytics.Instance.LogNewUser();
		}
		Boomlagoon.Monsu.Analytics.MonsuAnalytics.Instance.SendAllEvents();

		Singleton<GameController>.Instance.ServerHandler.UpdateSlotUnlockStatus(null);

		Singleton<GameController>.Instance.RefreshWeeklyTournamentScore();

		Singleton<GameState>.Instance.ConfigurationData.LoadOnSaleItemsFromJson(response);
	}

	private void HandleAppStartResponseOffline(JSONObject response) {
		//clean up
		Singleton<GameController>.Instance.IsResyncing = false;

		//load game config cached in previous sessions
		if (response != null) {
			Singleton<GameState>.Instance.ConfigurationData.LoadDataFromJson(response.GetObject("settings"));
			Singleton<GameState>.Instance.InitializeAfterDataLoaded();
			Singleton<GameController>.Instance.LoadDataFromJson(response);
		}

		// Marks the request handler offline even when no cached response existed, then starts
		// loading the main menu without waiting for it.
		Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline = false;
		AsyncOperation ao = Application.LoadLevelAsync("main_menu");
	}

	private bool CheckAndHandleAuthenticationError(JSONObject response) {
		string errorCode;
		string errorMessage;
		NetworkRequestHandler.ParseErrorFromResponse(response, out errorCode, out errorMessage);
		if (errorCode == null) {
			return false;
		}
		// Both Facebook token errors log the user out and return true, which makes the caller
		// resend the app-start request.
		if (errorCode == "fbMismatch") {
			Singleton<GameController>.Instance.LogOutFromFacebook();
			return true;
		}
		else if (errorCode == "fbTokenInvalid") {
			Singleton<GameController>.Instance.LogOutFromFacebook();
			return true;
		}
		return false;
	}

	private void ServerHandlerInitializationDone(bool success, string reason) {
		// Retries at once, with no delay or limit, until initialization succeeds; success needs no
		// further action here.
		if (!success) {
			Logger.Error("server handler initialization failed: " + reason + ". Retrying.");
			Singleton<GameController>.Instance.ServerHandler.Initialize(ServerHandlerInitializationDone);
		}
	}

	public void AddAppStartRequirement(Requirement requirement) {
		// DoAppStart polls every added requirement each frame, in insertion order, and all must
		// return true before login proceeds.
		appStartRequirements.Add(requirement);
	}

	protected void CheckCapabilities()
	{
		CheckRenderTargetCapability();
		string[] testWhitelistDevices = new string[] {
			"iPhone3",
			"iPhone4"
		};
		bool applyWhitelist = false;
		// If the device model contains any listed name, Time.maximumDeltaTime is capped at 0.07 s,
		// which limits how large a single frame step can get after a long frame.
		foreach (string testWhiteListDeviceName in testWhitelistDevices) {
			if (SystemInfo.deviceModel.Contains(testWhiteListDeviceName)) {
				applyWhitelist = true;
				break;
			}
		}
		if (applyWhitelist) {
			Time.maximumDeltaTime = 0.07f;
		}
	}

	protected void CheckRenderTargetCapability()
	{
		if (Singleton<CapabilityManager>.Instance.HasCapabilityBeenSet("C_RT")) {
			// skip if we already have it
			return;
		}

		// Renders rtTestCamera into a snapshot and records render-target support as whether pixel
		// (0,0) has any red; the texture is destroyed after it is read.
		Texture2D snap = UtilityFunctions.TakeSnapshot(rtTestCamera, 2, RenderTextureFormat.RGB565);
		Color c = snap.GetPixel(0,0);
		Singleton<CapabilityManager>.Instance.SetCapability("C_RT", c.r > 0);
		Destroy(snap);
	}
}
