/*
 * Starts an in-game session when the scene starts. It hides the loading visuals, then hands the
 * controllers to the tutorial manager if the first-run tutorial sequence is active, or runs the
 * normal start sequence if it is not.
 */
using UnityEngine;
using System.Collections;

public class InitializeIngame : SceneSingleton<InitializeIngame> 
{
	public FeverController feverController;
	public IngameController ingameController;
	public WorldGenerator worldGenerator;
	public CutsceneSequence beginSequence;
	public IngameTutorialManager ingameTutorialManager;
	public GameObject onLoadVisuals;

	private void Start()
	{
		InitializeGame();
	}

	protected void InitializeNormalGameFlow()
	{
		StartCoroutine(InitializeNormalGameFlowSequence());
	}

	protected void InitializeGame() 
	{
		onLoadVisuals.SetActive(false);
		StartGame();
	}

	protected void StartGame() 
	{
		bool tutorialActive = Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive(typeof(IngameTutorialSequence).ToString());
		if (tutorialActive) {
			ingameTutorialManager.StartFirstRunTutorial(feverController, ingameController, worldGenerator);
		} else {
			InitializeNormalGameFlow();
		}
	}

	protected IEnumerator InitializeNormalGameFlowSequence()
	{
		// Order matters: the world generator is initialized before the game controller's
		// pre-initialization and started after it. Then ambient audio begins, and after a
		// one-second pause the intro cutscene runs to completion before the game itself starts.
		feverController.StartFeverController();
		worldGenerator.Initialize();
		ingameController.PreInitialize();
		worldGenerator.StartWorldGenerator();
		SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.IngameRunning, false);
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(beginSequence.StartSequence());
		ingameController.StartGame();
		ingameController.StartNormalGameFlow();
	}
}
