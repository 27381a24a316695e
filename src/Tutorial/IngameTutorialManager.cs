/*
 * Runs the first-run tutorial inside the normal game scene. StartFirstRunTutorial sets up the
 * world generator, player and UI for the tutorial and starts the card sequence.
 * BeginningSequenceDone starts the run and hooks player death; after that, each death backtracks
 * the camera target, respawns the player and raises PlayerResurrectedListeners.
 * FirstRunTutorialDone restores the saved settings and starts the normal game flow.
 */
using System.Collections;
using Boomlagoon.Monsu;
using Boomlagoon.Monsu.Analytics;
using JetBrains.Annotations;
using UnityEngine;

public class IngameTutorialManager : SceneSingletonRequireExisting<IngameTutorialManager>
{
    public delegate void PlayerResurrected();

    public event PlayerResurrected PlayerResurrectedListeners;

    public float destroyDistanceForTutorial = 200;
    public float backTrackDistanceFromDeath = 100;
    public float delayBeforeCheckpoint = 1f;
    public float delayAfterCheckpoint = 1f;
    public float heroSpawnHeight = 8;
    public float tutorialEnemyClearRadius = 10f;
    public float backtracktSpeed = 1f;
    public GameObject[] objectsToDisableForTutorial;
    public WorldPart tutorialPlatform;
    public BasicInput input;
    public IngameCameraController cam;
    public Respawnable tutorialLogMan;
    public TutorialCardSequence tutorialSequence;

    [SerializeField][UsedImplicitly] private TutorialNotification tutorialNotification;
    public TutorialNotification Notification { get { return tutorialNotification; } }
    
    protected FeverController fever;
    protected IngameController ingameControl;
    protected WorldGenerator worldGen;

    protected float originalEnemyClearRadius;

    public void StartFirstRunTutorial(FeverController feverController, IngameController ingameController, WorldGenerator worldGenerator)
    {
        if(Singleton<GameController>.Instance.LoadingScreen.IsSomeLoadingScreenVisible())
        {
            Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);
        }

        gameObject.SetActive(true);

        fever = feverController;
        ingameControl = ingameController;
        worldGen = worldGenerator;

        // Hides objectsToDisableForTutorial; FirstRunTutorialDone shows them again.
        ShowTemporarilyHiddenObjects(false);

        worldGen.Initialize();
        // These world settings must be in place before StartWorldGenerator: the tutorial platform
        // becomes the first part, and the first definition list keeps only its first section list.
        worldGen.startingPart = tutorialPlatform;
        worldGen.DestroyDistance = destroyDistanceForTutorial;
        var lists = worldGen.worldSectionDefinitionLists[0];
        var definitionsList = lists.worldSectionLists[0];
        worldGen.worldSectionDefinitionLists[0].worldSectionLists = new[] { definitionsList };

        AddTutorialObjects();

        ingameControl.PreInitialize();
        worldGen.StartWorldGenerator();
        ingameControl.DisableThemeChangeAndSpeedup = true;

        tutorialNotification.SetAndRegisterInputParent(input);
        tutorialNotification.gameObject.SetActive(false);

        fever.StartFeverController();

        // The player's clear radius is saved here and restored in FirstRunTutorialDone.
        originalEnemyClearRadius = ingameControl.Player.defaultEnemyClearRadius;
        ingameControl.Player.defaultEnemyClearRadius = tutorialEnemyClearRadius;

        DoBeginningSequence();

        MonsuAnalytics.Instance.TutorialStepDone("tutorial_start");
        MonsuAnalytics.Instance.SendAllEvents();
    }

    public void FirstRunTutorialDone()
    {
        // DestroyDistance is set from the generator's destroyDistance field, replacing the
        // tutorial value set at start.
        worldGen.DestroyDistance = worldGen.destroyDistance;
        ingameControl.DisableThemeChangeAndSpeedup = false;
        // Unhooks PlayerDied so that deaths no longer start RespawnSequence.
        ingameControl.Player.CustomAfterDeathSequence.Remove(PlayerDied);
        ingameControl.StartNormalGameFlow();
        ingameControl.Player.defaultEnemyClearRadius = originalEnemyClearRadius;
        ShowTemporarilyHiddenObjects(true);
    }

    void AddTutorialObjects()
    {
        ObjectPool.SetDefault(tutorialLogMan, true);
    }

    protected void DoBeginningSequence()
    {
        AmbientAudioHandler.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.CardOpeningAmbient, false);
        tutorialSequence.StartSequence(this);
    }

    public void BeginningSequenceDone()
    {
        AmbientAudioHandler.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.IngameRunning, false);
        ingameControl.StartGame();
        // From here on, every player death runs PlayerDied until FirstRunTutorialDone removes it.
        ingameControl.Player.CustomAfterDeathSequence.Add(PlayerDied);

        MonsuAnalytics.Instance.TutorialStepDone("beginning_sequence");
        MonsuAnalytics.Instance.SendAllEvents();
    }

    protected bool PlayerDied(PlayerCharacter cha)
    {
        StartCoroutine(RespawnSequence());
        return true;
    }

    protected IEnumerator RespawnSequence()
    {
        // This delay uses scaled time before pausing; the backtrack below instead measures
        // realtimeSinceStartup, so it is unaffected by Time.timeScale.
        yield return new WaitForSeconds(delayBeforeCheckpoint);

        ingameControl.Paused = true;

        // Waits frame by frame until the game reports a complete pause before moving the target.
        while (!ingameControl.IsCompletelyPaused)
            yield return null;

        var targetControl = ingameControl.playerTarget;

        var lastTime = Time.realtimeSinceStartup;

        // The target moves backTrackDistanceFromDeath toward +x from where it stood at death.
        var targetX = targetControl.transform.position.x + backTrackDistanceFromDeath;
        var startX = targetControl.transform.position.x;

        // t rises by backtracktSpeed divided by the distance per real second, so x moves
        // backtracktSpeed units per second. For example, speed 50 over 100 units gives add 0.5 and
        // takes about 2 seconds.
        var add = backtracktSpeed/Mathf.Abs(targetX - startX);
        var t = 0f;

        var backtracking = true;

        while (backtracking)
        {
            // t is clamped before x is computed, so the last iteration sets exactly targetX.
            if (t >= 1f)
            {
                t = 1f;
                backtracking = false;
            }

            var delta = Time.realtimeSinceStartup - lastTime;

            var x = startX*(1 - t) + targetX*t;

            targetControl.SetTargetPositionX(x);

            t += (add*delta);

            lastTime = Time.realtimeSinceStartup;

            yield return null;
        }

        // The player is placed at targetX and heroSpawnHeight, matching the camera target, before
        // Resurrect and unpausing.
        var p = ingameControl.Player.transform.position;
        p.x = targetX;
        p.y = heroSpawnHeight;
        ingameControl.Player.transform.position = p;

        ingameControl.Player.Resurrect();
        
        ingameControl.Paused = false;

        if(PlayerResurrectedListeners != null)
        {
            PlayerResurrectedListeners();
        }
    }

    protected void ShowTemporarilyHiddenObjects(bool val)
    {
        foreach (var o in objectsToDisableForTutorial)
        {
            o.SetActive(val);
        }
    }
}
