using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Main controller class of the ingame scene. 
/// Controls the game flow (pause, unpause) and the state (running, in theme transition ...) as well
/// </summary>
public class IngameController : SceneSingletonRequireExisting<IngameController>
{
    #region Observer delegates
    /// <summary>
    /// Delegate for observers to observe occurences of battlentities in the world
    /// </summary>
    public delegate void ActiveBattleEntityDidDie(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason,
        BattleEntity from);

    /// <summary>
    /// Delegate for observers to observe updates of the earned resource ingame
    /// </summary>
    public delegate void CollectedResourceFromWorld(IngameCollectables resourceType, int count);

    /// <summary>
    /// Delegate for observes to observe entity spawnings
    /// </summary>
    public delegate void EntityRespawned(BattleEntity entity);

    /// <summary>
    /// Delegate for observes to observe entity in respawn range
    /// </summary>
    public delegate void EntityInSpawnRange(BattleEntity entity);

    /// <summary>
    /// Delgate for observers to observe transitions to offline state
    /// </summary>
    public delegate void UnhandledOfflineTransitionOccurred();

    /// <summary>
    /// Delegate for observers to observe the speed up transition
    /// </summary>
    public delegate void SpeedUpTransitionStarted();

    /// <summary>
    /// Delegate for observers to observe a speed up
    /// </summary>
    public delegate void SpeedUpOccurred();

    /// <summary>
    /// Delegate for observers to observe when the running game part is started
    /// </summary>
    public delegate void RunningStarted();

    /// <summary>
    /// Delegate for observers to observe when the player has died
    /// </summary>
    public delegate void PlayerHasDied();

    /// <summary>
    /// Delegate for observers that need to know when the "normal" game flow has started,
    /// for example: After the initial powerup has spawned, in the tutorial.
    /// </summary>
    public delegate void NormalGameFlowStarted();

    #endregion


    #region Inspector values

    public BoostablePlayerCharacter defaultPlayerCharacter;
    public MultiHeroHandler multiHeroHandler;

    public Transform playerSpawnNode;
    public WorldGenerator worldGenerator;
    public PlayerTarget playerTarget;
    public CarrierController carrierController;
    public BoosterController boosters;
    public GapFillController gapFillController;
    public SpeedupTransitionController speedupTransitionController;
    public IngameCameraController mainCameraController;
    public CameraVisualEffectsHandler cameraVisualEffects;

    public GenericOkButtonDialog errorOccurredDialog;
    public IngameShowCardUsed showCardsHandler;
    public IngameDialogManager dialogManager;

    /// <summary>
    /// The gem spawn probability multiplier aquired from modifiers (default value = 1)
    /// </summary>
    public float gemSpawnProbabilityMultiplier = 1;

    /// <summary>
    /// The diamond count multiplier aquired from modifiers (default value = 1)
    /// </summary>
    public float diamondCountMultiplier = 1;

    /// <summary>
    /// The distance score multiplier aquired from modifiers (default value = 1)
    /// </summary>
    public float distanceScoreMultiplier = 1;

    /// <summary>
    /// The diamond score multiplier aquired from modifiers (default value = 1)
    /// </summary>
    public float diamondScoreMultiplier = 1;

    /// <summary>
    /// Multiplier for the count of tiles (e.g.) to the distance traveled of the player.
    /// A scaling factor of 1 equals 1:1
    /// </summary>
    public float distanceScale = 1f / 2f;


    /// <summary>
    /// Time before speedup occurrs
    /// </summary>
    public float speedUpTime = 20;


    public ParticleSystem[] onReviveParticles;

    /// <summary>
    /// Speed per level  in m/s
    /// </summary>
    public float[] speedPerLevel;


    public float pauseSequenceDuration = 0.5f;
    public float onResurrectPauseSequenceDuration = 1.5f;

    [UsedImplicitly]
    [SerializeField]
    private Powerup[] afterRevivePowerupList;

    #endregion

    #region own properties

    private float startX;
    private float maxX;
    private float lastThemeChangedX;
    private float lastEventDispatch = 0;
    private bool inSpeedupTransition = false;

    // Indicates if the running distance is tracked
    private bool tracking = false;
    private bool gameStarted = false;

    private Dictionary<IngameCollectables, int> collectedFromLevel = new Dictionary<IngameCollectables, int>
			                                                                 {
                                                                                 {IngameCollectables.Diamond, 0},
                                                                                 {IngameCollectables.Destruction, 0},
				                                                                 {IngameCollectables.Enemy, 0},
                                                                                 {IngameCollectables.Gem, 0}

			                                                                 };

    private int currentSpeedupIndex;

    private int resurrectCount;

    private bool paused;

    public float Magnification = 1f;
    private List<Booster> insantiatedBoosters;

    /// <summary>
    /// Switch that will be true if the player's next resurrection will be free, and will be set
    /// to false after the resurrection was consumed.
    /// </summary>
    public bool FreeRevive;

    #endregion

    #region Events

    /// <summary>
    /// Occurs, whenever the transition to a failure state occurred (e.g. possible cheating)
    /// </summary>
    public event UnhandledOfflineTransitionOccurred UnhandledOfflineTransitionListeners;

    /// <summary>
    /// Occurs, every time a resource is collected in the world (e.g. diamonds in the air)
    /// </summary>
    public event CollectedResourceFromWorld ResourceCollectionListeners;

    /// <summary>
    /// Occurs, when a battle entity died 
    /// </summary>
    public event ActiveBattleEntityDidDie ActiveBattleEntityDiedListeners;

    /// <summary>
    /// Occurs, before the speed up transition starts
    /// </summary>
    public event SpeedUpTransitionStarted SpeedUpTransitionStartedListeners;

    /// <summary>
    /// Occurs, when the speed up transition is done
    /// </summary>
    public event SpeedUpOccurred SpeedUpListeners;

    public event RunningStarted RunningStartedListeners;
    public event NormalGameFlowStarted NormalGameFlowStartedListeners;

    /// <summary>
    /// Occurs when a battle entity has been spawned
    /// </summary>
    public event EntityRespawned OnRespawnListeners;
    public event EntityInSpawnRange OnEntityInSpawnRange;

    /// <summary>
    /// Called when the player has died, so not yet resurrected
    /// </summary>
    public event PlayerHasDied OnPlayerHasDiedListeners;

    #endregion

    #region public properties


    /// <summary>
    /// Returns the player character
    /// </summary>
    public BoostablePlayerCharacter Player { get; private set; }
    public PlayerController PlayerController { get; private set; }

    /// <summary>
    /// Returns the player location at the theme change at which the Theme is next changed
    /// </summary>
    public float DistanceToChangeTheme { get; set; }

    public bool DisableThemeChangeAndSpeedup { get; set; }


    public float Score
    {
        get {
              return DistanceTravelled*distanceScoreMultiplier +
                     diamondScoreMultiplier*CalculateRoundedDiamondCount() +
                     collectedFromLevel[IngameCollectables.Destruction] +
                     collectedFromLevel[IngameCollectables.Enemy];
        }
    }

    public bool Paused
    {
        get { return this.paused; }
        set { StartCoroutine(PauseSequence(value, this.pauseSequenceDuration));
              Singleton<EventController>.Instance.EventOccurred(GameEvent.RunPauseToggled, value);
        }
    }

    public bool IsCompletelyPaused
    {
        get { return Time.timeScale <= 0.0f; }
    }

    public bool IsCompletelyUnPaused
    {
        get { return Time.timeScale >= 1.0f; }
    }

    /// <summary>
    /// Additional duration coming from bought "longer" powerups (bought, prob from TG)
    /// </summary>
    public float PowerupDurationExtra { get; set; }

    public float DistanceTravelled
    {
        get {
            return gameStarted? Mathf.Ceil(Mathf.Abs(startX - maxX) * distanceScale) : 0;
        }
    }


    /// <summary>
    /// Returns the available powerup list after the nth resurrect (index 0 = 1 resurrect, n-1)
    /// </summary> 
    public Powerup[] AfterRevivePowerupList { get; private set; }

    #endregion

    #region game manager specific methods

    /// <summary>
    /// Initializes the game manager
    /// </summary>
    protected override void Awake()
    {
        // important!
        base.Awake();

        this.diamondScoreMultiplier = Singleton<GameState>.Instance.ConfigurationData.DiamondScoreMultiplier;
        this.distanceScoreMultiplier = Singleton<GameState>.Instance.ConfigurationData.DistanceScoreMultiplier;

        this.PowerupDurationExtra = 0;
        AfterRevivePowerupList = this.afterRevivePowerupList;

        diamondCountMultiplier = 1;
        gemSpawnProbabilityMultiplier = 1;
    }

    public void SetPlayerHero(BoostablePlayerCharacter playerCharacter)
    {
        if (Player != null || PlayerController != null)
        {
            Logger.Error("Tried to instantiate a custom player when one already exists! This " +
                         "is not allowed", false);
            return;
        }
        Player = playerCharacter;
        PlayerController = playerCharacter.GetComponent<PlayerController>();
        Player.transform.parent = this.transform;
        Player.transform.position = playerSpawnNode.position;
    }


    /// <summary>
    /// Start the game manager
    /// </summary>
    public void PreInitialize()
    {
        //init booster activation
        Dictionary<string, Booster> selectedBoostersIDwithBooster = new Dictionary<string, Booster>();

        foreach (CardDefinition card in Singleton<GameController>.Instance.SelectedCards)
        {
            if (card.ID.Equals("6") && Singleton<GameState>.Instance.EquippedCard.Equals("1003"))
            {
                continue;
            }

            Booster booster = this.boosters.GetPrototypeBooster(card.PrefabID);
            booster.PreInstantiation();
            selectedBoostersIDwithBooster.Add(card.ID, booster);
        }

        if (!Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
        {
            Singleton<GameController>.Instance.ConsumableManager.Clear();
        }

        if (PlayerController == null || Player == null)
        {
            //No custom player character set, so use default
            SpawnDefaultPlayer();
        }

        IEnumerable<IBoosterModifier> boosterModifiers =
            Singleton<GameController>.Instance.ModifierController.GetModifiers<IBoosterModifier>();

        insantiatedBoosters = boosters.InstantiateBoostersToHero(Player.gameObject, selectedBoostersIDwithBooster, boosterModifiers);
        //if we already have a customization item handler, it came with the prefab
        CustomizationItemHandler customizationItemHandler = Player.GetComponent<CustomizationItemHandler>();
        if (customizationItemHandler != null)
        {
            // setup modifier
            var selectedCustomizations = Singleton<GameController>.Instance.SelectedCustomizations;
            customizationItemHandler.SetupCustomizationItemsFromList(selectedCustomizations);
        }
        Singleton<GameController>.Instance.scoreExtra = 1f;
        Singleton<GameController>.Instance.coinExtra = 1f;

        Player.gameObject.AddComponent<CustomSkills>();
    }

    /// <summary>
    /// Started the game manager
    /// </summary>
    public void StartGame()
    {
        if (gameStarted)
        {
            return;
        }

        //Set initial speed
        playerTarget.CurrentRunSpeed = speedPerLevel[currentSpeedupIndex];

        this.gameStarted = true;
        this.StartTracking();
        Player.gameObject.SetActive(true);
        Player.StartRunning();

        //ready to play, activate boosters
        foreach (Booster booster in insantiatedBoosters)
        {
            booster.Activate();
        }

        GetMagnification();

        IEnumerable<IOnIngameStartModifier> onIngameStartModifiers = Singleton<GameController>.Instance.ModifierController.GetModifiers<IOnIngameStartModifier>();
        if (onIngameStartModifiers != null)
        {
            foreach (IOnIngameStartModifier onIngameStartModifier in onIngameStartModifiers)
            {
                onIngameStartModifier.Setup(this);
            }
        }
        insantiatedBoosters = null;

        playerTarget.Paused = false;
        lastEventDispatch = 0;

        Singleton<EventController>.Instance.EventOccurred(GameEvent.RunStarted, null);
        resurrectCount = 0;

        // Tutorial battlemanual stats
        if (Singleton<CustomSequenceManager>.Instance.IsCustomSequenceDone(typeof(TutorialSequenceBuyCards).ToString())
            && !Singleton<CustomSequenceManager>.Instance.IsCustomSequenceDone(typeof(TutorialSequenceUpgradeCard).ToString()))
        {
            MonsuAnalytics.Instance.CardsUsedInTutorial(Singleton<GameController>.Instance.SelectedCards);
        }

        NetworkHealthSensor.Instance.AddNetworkPollingRule(DeclineNetworkPolling);
    }

    public void StartNormalGameFlow()
    {
        if (NormalGameFlowStartedListeners != null)
        {
            NormalGameFlowStartedListeners();
        }
    }


    /// <summary>
    /// Called whenever a resource as collected 
    /// </summary>
    /// <param name="resource"></param>
    /// <param name="count"></param>
    public void ResourceCollected(IngameCollectables resource, int count)
    {
        if (!tracking)
        {
            return;
        }

        if (!collectedFromLevel.ContainsKey(resource))
        {
            this.collectedFromLevel[resource] = 0;
        }

        if (resource.Equals(IngameCollectables.Destruction) || resource.Equals(IngameCollectables.Enemy))
        {
            count = (int)(count * this.Magnification + 0.5f);
        }

        this.collectedFromLevel[resource] += count;

        if (ResourceCollectionListeners != null)
        {
            ResourceCollectionListeners(resource, count);
        }
    }


    /// <summary>
    /// Notifies observers that a battle entity has been respawned
    /// </summary>
    /// <param name="entity">Respawned entity</param>
    public void BattleEntityRespawned(BattleEntity entity)
    {
        if (OnRespawnListeners != null)
        {
            OnRespawnListeners(entity);
        }
    }

    /// <summary>
    /// Battle entity is currently in spawn range (after death)
    /// </summary>
    /// <param name="entity"></param>
    public void BattleEntityInSpawnRange(BattleEntity entity)
    {
        if (OnEntityInSpawnRange != null)
        {
            OnEntityInSpawnRange(entity);
        }
    }

    #endregion

    protected int CalculateRoundedDiamondCount()
    {
        int actualCount = Mathf.CeilToInt(collectedFromLevel[IngameCollectables.Diamond] * diamondCountMultiplier);
        int remainder = actualCount % 10;
        return remainder == 0 ? actualCount : actualCount + 10 - remainder;
    }

    /// <summary>
    /// Use default player sprites if no sprite is provided
    /// </summary>
    private void SpawnDefaultPlayer()
    {
        var instance = 
            Instantiate(defaultPlayerCharacter) as BoostablePlayerCharacter;

        SetPlayerHero(instance);
    }



    void Update()
    {
        if (!tracking || Player == null)
        {
            return;
        }

        CheckForSpeedUp();

        CheckForRunningEvent();

        if (Player.transform.position.x < this.maxX)
        {
            this.maxX = Player.transform.position.x;
        }

        UpdateSystems();
    }

    private void UpdateSystems()
    {
        Singleton<GameState>.Instance.CurrentWeeklyMissions.Update();
    }


    /// <summary>
    /// Called, when a battle entity (enemy) has died
    /// </summary>
    /// <param name="enemy">Enemy that died</param>
    /// <param name="reason">Reason how it died</param>
    public void ActiveBattleEntityDied(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from) 
    {
        if (ActiveBattleEntityDiedListeners != null)
        {
            ActiveBattleEntityDiedListeners(enemy, reason, from);
        }
    }

    /// <summary>
    /// Get the count of collected resource
    /// </summary>
    /// <param name="res">Collected resource</param>
    /// <returns>Count of collected resource</returns>
    public int GetCollectedResourceCount(IngameCollectables res) {
        return this.collectedFromLevel.ContainsKey(res) ? this.collectedFromLevel[res] : 0;
    }

    /// <summary>
    /// Shows an error dialog with an message given by text and an OK Button, which calls the action if the
    /// button is pressed
    /// </summary>
    /// <param name="text">Message that should be displayed</param>
    /// <param name="action">Action to be done if ok is pressed, may be null</param>
    public void ShowErrorDialog(string text, System.Action action)
    {
        this.Paused = true;
        Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(true);
        errorOccurredDialog.ShowGenericPopup(text, action, true);
    }

    /// <summary>
    /// Called if transition to offline state is detected. Fires an event that can be catched
    /// </summary>
    public void UnhandledTransitionToOfflineStateOccurred() {
        if (this.UnhandledOfflineTransitionListeners != null) {
            UnhandledOfflineTransitionListeners();
        }
    }

    /// <summary>
    /// Starts tracing the running distance
    /// </summary>
    protected void StartTracking()
    {
        this.tracking = true;
        this.startX = Player.transform.position.x;
        this.maxX = this.startX;

        this.ResetRunningDistanceForThemeChange();

        if (this.RunningStartedListeners != null)
        {
            RunningStartedListeners();
        }
    }

    protected void GetMagnification()
    {
        if (Singleton<GameState>.Instance.EquippedCard.Equals("1002"))
        {
            this.Magnification = Singleton<GameState>.Instance.ConfigurationData.ShadowFiendMagnification;
        }
        else
        {
            this.Magnification = 1;
        }
    }

    /// <summary>
    /// Fires an event every 100 meters
    /// </summary>
    protected void CheckForRunningEvent()
    {
        float distanceForEvent = this.DistanceTravelled - this.lastEventDispatch;

        if (distanceForEvent > 100)
        {
            Singleton<EventController>.Instance.EventOccurred(GameEvent.HundredMetersAchieved, null);
            this.lastEventDispatch += 100;
        }
    }

    /// <summary>
    /// Fades the timeScale smoothly between 0 and 1 into the pause state
    /// </summary>
    protected IEnumerator PauseSequence(bool pause, float pausetime) {
        if (Mathf.Approximately(pausetime, 0f)) pausetime = 0.001f;
        this.paused = pause;
        float from = Time.timeScale;
        float to = pause ? 0 : 1;
        float t = 0;
        bool act = true;

        float lastTime = Time.realtimeSinceStartup;
        while (pause == this.paused && act) {
            t += (Time.realtimeSinceStartup - lastTime) / pausetime;
            lastTime = Time.realtimeSinceStartup;

            if (t >= 1) {
                act = false;
                t = 1;
            }
            Time.timeScale = (1 - t) * from + t * to;
            yield return null;
        }
    }

    protected void CheckForSpeedUp()
    {
        if (this.inSpeedupTransition)
        {
            return;
        }

        if (this.DisableThemeChangeAndSpeedup)
        {
            return;
        }

        if (Mathf.Abs(this.lastThemeChangedX - Player.transform.position.x) > this.DistanceToChangeTheme)
        {
            this.inSpeedupTransition = true;

            if (this.SpeedUpTransitionStartedListeners != null)
            {
                SpeedUpTransitionStartedListeners();
            }
        }
    }

    public void TransitionToTheme(Theme theme, bool doSpeedUp = true) {
        System.Action cb = null;
        if (doSpeedUp) cb = this.SpeedupTransitionDone;

        this.speedupTransitionController.StartTransition(cb, theme);
    }

    /// <summary>
    /// Sets the new speed and disables the speedup transition phase
    /// </summary>
    public void SpeedupTransitionDone() {
        this.currentSpeedupIndex = Mathf.Min(this.currentSpeedupIndex + 1, this.speedPerLevel.Length - 1);

        playerTarget.CurrentRunSpeed = speedPerLevel[currentSpeedupIndex];

        this.inSpeedupTransition = false;

        this.ResetRunningDistanceForThemeChange();

        if (this.SpeedUpListeners != null)
        {
            this.SpeedUpListeners();
        }
    }

    protected void ResetRunningDistanceForThemeChange()
    {
        this.lastThemeChangedX = Player.transform.position.x;

        // 20s are given - calculate by current speed 
        
        DistanceToChangeTheme = speedUpTime * playerTarget.CurrentRunSpeedInSeconds;
    }

    #region resurrection and death handling

    protected IEnumerator WaitForPauseAndContinue(System.Action callback)
    {
        this.Paused = true;

        while (!IsCompletelyPaused)
        {
            yield return null;
        }
        callback();
    }

    /// <summary>
    /// Aborts the current run
    /// </summary>
    public void AbortRun()
    {
        Player.gameObject.SetActive(false);
        playerTarget.gameObject.SetActive(false);
        Singleton<GameController>.Instance.RunningAborted();
    }

    /// <summary>
    /// When received the player died event, this method is called.
    /// it will stop the current game and display the dialog
    /// </summary>
    public void PlayerDied()
    {
        if (OnPlayerHasDiedListeners != null)
        {
            OnPlayerHasDiedListeners();
        }

        var playerHasRevivedOnce = resurrectCount > 0;

        var cost = Singleton<GameState>.Instance.ConfigurationData.GetCostForRevive(resurrectCount);

        if (GameController.CurrentGameMode == GameController.GameMode.Exercise && cost.amount != 0)
        {
            // cant resurrect in exercise mode
            ResurrectDenied();
        }
        else
        {
            if (Singleton<GameState>.Instance.CurrentWeeklyMissions.IsCurrentMissionCompleted
                    && !Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive(typeof(IngameTutorialSequence).ToString()))
            {
                //if weekly mission completed in production and not in tutorial mode - than this is a completeMission case
                return;
            }

            if (cost == null || !IsResurrectEligible())
            {
                ResurrectDenied();
            }
            else
            {
                // No matter if play ad is available, we first ask the player if he wants to revive
                SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(
                    AmbientAudioHandler.AmbientAudioType.HeartPounding, false);
                MonsuAnalytics.Instance.ReviveScreenShown(resurrectCount);

                StartCoroutine(WaitForPauseAndContinue(() => ShowResurrectDialog(cost, true, playerHasRevivedOnce)));
            }
        }
    }

    public void MissionCompletedEnd() {
        Player.ForceUnmount();
        Player.gameObject.SetActive(false);

        playerTarget.gameObject.SetActive(false);

        Time.timeScale = 1f;

        this.ResurrectDenied();
    }

    protected bool IsResurrectEligible()
    {
        //No ressurect if tutorial is in progress
        return Singleton<CustomSequenceManager>.Instance.IsCustomSequenceDone(typeof(TutorialSequenceUpgradeCard).ToString());
    }

    /// <summary>
    /// Called if the ressurect is accepted by the user
    /// </summary>
    protected void ResurrectAccepted(bool isAdRevive)
    {
        if (isAdRevive)
        {
            VkSdk.Instance.PlayAd((flag) =>
            {
                dialogManager.resurrect.SetCanAdReviveInThisRun(false);
                if (flag)
                {
                    Singleton<GameController>.Instance.OnPlayAdRevived();
                    DoResurrectRequest(true);
                }
                else
                {
                    dialogManager.PopDialog(false);
                    ShowResurrectDialog(
                        Singleton<GameState>.Instance.ConfigurationData.GetCostForRevive(resurrectCount),
                        playerHasRevivedOnce: this.resurrectCount > 0);
                }
            });

            return;
        }
        var cost = Singleton<GameState>.Instance.ConfigurationData.GetCostForRevive(resurrectCount);

        if (cost.type == ResourceType.COINS)
        {
            if (Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.COINS, cost.amount))
            {
                DoResurrectRequest();
            }
            else
            {
                int missingCoins;
                int missingGems;

                Singleton<GameState>.Instance.GetCombinedCostForCoinCost(cost.amount, out missingCoins, out missingGems);

                dialogManager.PopDialog(false);
                dialogManager.ShowCompensateDialog(cost.amount - missingCoins, missingGems, () => DoResurrectRequest(), () =>
                    ShowResurrectDialog(cost, false));
            }
        }
        else if (cost.type == ResourceType.GEMS)
        {
            if (Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.GEMS, cost.amount))
            {
                DoResurrectRequest();
            }
            else
            {
                dialogManager.ShowNotEnoughGems(cost.amount);
            }
        }
    }

    /// <summary>
    /// Called if accepted or if a currency exchange was accepted
    /// </summary>
    protected void DoResurrectRequest(bool isAdRevive = false)
    {
        if (!isAdRevive)
        {
            var cost = Singleton<GameState>.Instance.ConfigurationData.GetCostForRevive(resurrectCount);
            int gems = 0;
            int coins = 0;
            bool isAffordable = false;

            if (cost.type == ResourceType.COINS)
            {
                isAffordable = Singleton<GameState>.Instance.GetCombinedCostForCoinCost(cost.amount, out coins, out gems);
            }
            else if (cost.type == ResourceType.GEMS)
            {
                isAffordable = Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.GEMS, cost.amount);
                gems = cost.amount;
            }
            if (!isAffordable)
            {
                return;
            }

            this.dialogManager.PopDialog(false);
            if (!FreeRevive)
            Singleton<GameController>.Instance.GameStateRequestHandler.Revive(coins, gems, resurrectCount,
                                                                              success =>
                                                                              SendResurrectAnalytics(success, cost,
                                                                                                     gems));
        }
        else
        {
            this.dialogManager.PopDialog(false);
        }

        HandleResurrect(isAdRevive);
    }


    protected void HandleResurrect(bool isAdRevive = false)
    {
        resurrectCount++;

        Singleton<EventController>.Instance.EventOccurred(GameEvent.PlayerResurrected, null);
        
        Player.Resurrect();

        UtilityFunctions.OptionalPlayParticles(onReviveParticles);

        //Spawn powerup
        if (afterRevivePowerupList != null && afterRevivePowerupList.Length > resurrectCount - 1 && afterRevivePowerupList[resurrectCount - 1] != null)
        {
            SceneSingleton<PowerupController>.Instance.SpawnPowerup(afterRevivePowerupList[resurrectCount - 1].name);
        }

        if (FreeRevive)
        {
            resurrectCount--;
            FreeRevive = false;
        }
        else if (isAdRevive)
        {
            resurrectCount--;
        }

        this.StartCoroutine(PauseSequence(false, onResurrectPauseSequenceDuration));
    }

    private void SendResurrectAnalytics(bool success, GameConfigurationData.ResourceCost cost, int gemsConverted)
    {
        if (!success)
        {
            return;
        }
        MonsuAnalytics.Instance.PlayerUsedRevive(resurrectCount, cost.type, cost.amount);

        switch (cost.type)
        {
            case ResourceType.COINS:
                MonsuAnalytics.Instance.ItemPurchasedWithCoins("revive_" + resurrectCount, cost.amount, "revive");
                MonsuAnalytics.Instance.GemsConvertedToCoins(gemsConverted);
                break;
            case ResourceType.GEMS:
                MonsuAnalytics.Instance.ItemPurchasedWithGems("revive_" + resurrectCount, cost.amount, "revive");
                break;
            default:
                Logger.Error("(Analytics)Unhandled resource type cost for revive: " + cost.type, false);
                break;
        }
    }

    protected void ResurrectDenied() // DO the RUN_DONE request
    {
        this.tracking = false;

        Singleton<EventController>.Instance.EventOccurred(GameEvent.RunEnded, null);

        Singleton<GameController>.Instance.AccumulateRunCount();

        // the diamond count has to be passed as different value, due to the rounding -
        // the value needs to be rounded up to the next rounded ten, as well.
        Dictionary<IngameCollectables, int> collectedMinusDiamonds = new Dictionary<IngameCollectables, int>();

        foreach (KeyValuePair<IngameCollectables, int> pair in this.collectedFromLevel)
        {
            collectedMinusDiamonds.Add(pair.Key, pair.Value);
        }

        bool flag = false;

        if (Singleton<GameController>.Instance.PreviouslySelectedCards.Count != Singleton<GameController>.Instance.SelectedCards.Count)
        {
            flag = true;
        }
        else
        {
            foreach (var card in Singleton<GameController>.Instance.SelectedCards)
            {
                flag = !Singleton<GameController>.Instance.CompareWithPreviousCards(card);

                if (flag)
                {
                    break;
                }
            }
        }

        Singleton<GameController>.Instance.CardsChangedBetweenRuns = flag;

        collectedMinusDiamonds[IngameCollectables.Diamond] = CalculateRoundedDiamondCount();

        StopAllCoroutines();
        Time.timeScale = 1f;
        Singleton<GameController>.Instance.RunningDone(collectedMinusDiamonds, this.DistanceTravelled);

        Singleton<GameController>.Instance.ClearPreviouslySelectedCards();

        foreach (var card in Singleton<GameController>.Instance.SelectedCards)
        {
            if (card != null)
            {
                Singleton<GameController>.Instance.SavePreviousCards(card);
            }
        }
    }

    #endregion



    private void OnDisable()
    {
        if (NetworkHealthSensor.DoesInstanceExist)
        {
            NetworkHealthSensor.Instance.RemoveNetworkPollingRule(DeclineNetworkPolling);
        }
    }

    private bool DeclineNetworkPolling()
    {
        return false;
    }

    protected override void OnDestroy()
    {
        ObjectPool.Release();
        ObjectPool.ReleaseDefaultObjects();
        base.OnDestroy();
    }

    protected void ShowResurrectDialog(GameConfigurationData.ResourceCost cost, bool clearTime = true, bool playerHasRevivedOnce = false)
    {
        dialogManager.ShowResurrectDialog(ResurrectAccepted, ResurrectDenied, cost, clearTime, resurrectCount);
    }

	void OnApplicationPause (bool didPause)
	{
	
	}
}
