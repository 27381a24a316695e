using UnityEngine;

//Making fever happen!
public class FeverController : SceneSingleton<FeverController>
{
	public delegate void OnFeverStateChange(bool active);
	public event OnFeverStateChange OnFeverStateChangeListeners;

	public AudioClip feverStartsAudio; //The sound that plays when a user collides with the first fever part
	public AudioClip feverEndsAudio; //The sound that plays when a user collides with the last fever part
	public int diamondsNeededForFever = 100; //How many gems a user needs to get until it's feverTime
	public float feverShakeStrength = 1f; //The strength of the camera shake during fever.
	public float feverShakeSpeed = 1f; //The speed of the camera shake during fever.

	public float CurrentlyNeededForFever { get; private set; } //Keeping track of how many gems we need until fever
	public bool IsFeverActive { get; private set; } //Is a Fever active right now? will return true until you collide with the last fever part

	public CarrierVisualSwitcher birdVisualsSwitcher;
	public ParticleSystem[] feverActivationParticles;

	private bool track; //Should we check the CurrentlyNeededForFever and do stuff when it reaches 0?
	private bool atFeverArea; //Is the player currently at Fever area? (when camera shake should happen and stuff)
	private bool feverPending; //If a fever has been triggered but hasn't started

	private float feverModifier = 1f; //Modifier for how much collecting a single gem counts toward the Fever

	protected override void Awake()
	{
		base.Awake();
		IsFeverActive = false;

		CurrentlyNeededForFever = diamondsNeededForFever;
	}

	//pre-start meaning, this is for LevelGeneration setup stuff, stuff that needs to be done before level begins
	public void StartFeverController()
	{
		SceneSingletonRequireExisting<IngameController>.Instance.ResourceCollectionListeners += ResourceCollected;

		track = true;
		CurrentlyNeededForFever = diamondsNeededForFever;
		IsFeverActive = false;
	}

	//Initializes the Fever, adds fever parts to world generation, triggers a listener
	public void InitializeFever()
	{
		SceneSingletonRequireExisting<IngameController>.Instance.worldGenerator.AddFeverPart();
		SceneSingletonRequireExisting<IngameController>.Instance.carrierController.GetCurrentCarrier().Activate();

		Singleton<EventController>.Instance.EventOccurred(GameEvent.FeverStartedEvent, null);
		UtilityFunctions.OptionalPlayAudio(feverStartsAudio, false, 1f);
		IsFeverActive = true;

		birdVisualsSwitcher.ChangeBirdVisuals(true);
		foreach (ParticleSystem particle in feverActivationParticles) {
			particle.Play();
		}
		SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.FeverMusic, false);
	}

	//Constant camera shake while you're at fever area, will return to normal when you leave the fever with LeftTheFeverArea()
	public void ArrivedFeverArea()
	{
		SceneSingletonRequireExisting<IngameController>.Instance.carrierController.GetCurrentCarrier().Deactivate(true);
		atFeverArea = true;

		SceneSingletonRequireExisting<IngameController>.Instance.mainCameraController.shakeController.Shake(FeverShake());

		if(OnFeverStateChangeListeners != null)
		{
			OnFeverStateChangeListeners(IsFeverActive);
		}

		StartCoroutine(ChangeBirdBackToBoost());
	}

	System.Collections.IEnumerator ChangeBirdBackToBoost()
	{
		yield return new WaitForSeconds(1.0f);
		birdVisualsSwitcher.ChangeBirdVisuals(false);
	}

	System.Collections.Generic.IEnumerator<CameraShakeController.CameraEffectTransform> FeverShake()
	{
		float current = 0f;
		var result = new CameraShakeController.CameraEffectTransform() { position = Vector3.zero };

		while(atFeverArea)
		{
			current += feverShakeSpeed * Time.deltaTime;
			float angle = (UtilityFunctions.Mirror(current, 1f) * feverShakeStrength);
			result.quat = Quaternion.AngleAxis(angle, Vector3.forward);

			yield return result;
		}
	}

	public void ChangeFeverModifier(float newModifier)
	{
		feverModifier = newModifier;
	}

	private void Update()
	{
		if(!feverPending)
		{
			return;
		}

		if(SceneSingletonRequireExisting<IngameController>.Instance.Player.VitalityStatus != VitalityStatus.Alive)
		{
			return;
		}

		//THIS CANNOT BE RUNNED BEFORE THE PLAYER IS ALIVE! !IMPORTANT
		InitializeFever();

		feverPending = false;
	}

	public void LeftTheFeverArea()
	{
		track = true;
		atFeverArea = false;
		CurrentlyNeededForFever = diamondsNeededForFever;
		UtilityFunctions.OptionalPlayAudio(feverEndsAudio, false, 1f);
		IsFeverActive = false;
		if(OnFeverStateChangeListeners != null)
		{
			OnFeverStateChangeListeners(IsFeverActive);
		}

		SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.IngameRunning, false);
	}

	//If we are tracking fever, we run this
	public void SubtractFromCurrentlyNeededForFever(int subtrahend)
	{
		if(!track)
		{
			return;
		}

		CurrentlyNeededForFever -= subtrahend;

		if (CurrentlyNeededForFever <= 0)
		{
			CurrentlyNeededForFever = 0;
			//We don't want to activate the fever (Which will continue bringing us to the actual Fever zone), before you have hit the ground. This can happen
			//if you collide with a lot of diamonds in the air.
			feverPending = true;
			track = false;
		}
	}

	//If we are tracking fever and we get diamonds, we want to declare fever when we're done
	protected void ResourceCollected(IngameCollectables res, int count)
	{
		if(res != IngameCollectables.Diamond || !track)
		{
			return;
		}

		CurrentlyNeededForFever -= (1  * feverModifier * SceneSingletonRequireExisting<IngameController>.Instance.Magnification);

		if (CurrentlyNeededForFever <= 0)
		{
			CurrentlyNeededForFever = 0;
			//We don't want to activate the fever (Which will continue bringing us to the actual Fever zone), before you have hit the ground. This can happen
			//if you collide with a lot of diamonds in the air.
			feverPending = true;
			track = false;
		}
	}
}
