/*
 * Lets an object carry the player. On mounting, the rider is reparented under mountPosition, made
 * invincible, optionally disarmed and sped up, while the mount scales up; on dismounting, all of
 * this is undone and the rider is bounced off. Initialize must run first, because it records the
 * scale that mounting multiplies and dismounting restores, and it sets the unmounted layer.
 * MountPlayer and UnMountPlayer form a pair: each change one makes to speed, parent, rotation,
 * controller, layer or carrying audio is reversed by the other. While carrying, collectables the
 * mount touches are collected for the rider.
 */
using UnityEngine;
using System.Collections;

public class BasicMountFunctionality : MonoBehaviour {
	
	public AnimationClip playerAnimationWhenMounted;
	public AudioClip mountStartAudio;
	public AudioClip carryingAudio;
	public AnimationClip transitionToMountAnimation;
	public AnimationClip transitionFromMountAnimation;
	public string notMountedLayer = "OnlyHitGroundLayer";
	public string mountedLayer = "PlayerLayer";
	public AnimationClip whileMountedAnimation;
	public ParticleSystem[] onMountParticles;
	public Transform mountPosition;
	public Vector3 bouncePlayerOnDismount = new Vector3(0f, 4f, 0f);
	public float scaleOnMount = 2f;
	public float speedIncreaseOnMountRatio = 1.2f;
	public bool disarmPlayerOnMount;
	public AudioSource CarryingAudioSource {
		get ;
		set ;
	}
	
	public bool IsCarrying {
		get {
			return CurrentState == MountState.Carrying;
		}
	}
	
	protected Transform oldParent;
	protected Quaternion originalRotation;
	protected Vector3 oldScale;
	protected float speedAddition;
	
	public PlayerCharacter MountedCharacter {
		get;
		protected set;
	}
	
	public enum MountState {
		Idle,
		Carrying
	}
	
	public MountState CurrentState {
		get;
		private set;
	}

	public void Initialize() {
		oldScale = transform.localScale;
		gameObject.layer = LayerMask.NameToLayer(notMountedLayer);
		CurrentState = MountState.Idle;
	}
	
	public void PlayCarryingAudio() {
		// A loop starts only when no source is held, so repeated calls do not stack loops.
		if (carryingAudio != null && CarryingAudioSource == null) {
			CarryingAudioSource = AudioManager.PlayLooping(carryingAudio);
		}
	}
	
	public void StopCarryingAudio() {
		if (CarryingAudioSource != null) {
			CarryingAudioSource.Stop();
			CarryingAudioSource = null;
		}
	}

	public void MountPlayer(PlayerCharacter mounted) {
		MountedCharacter = mounted;
		CurrentState = MountState.Carrying;
		
		// The bonus is the run speed times the ratio minus one; for example, 10 with ratio 1.2
		// adds 2. The amount is stored so UnMountPlayer removes exactly what was added.
		speedAddition = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentRunSpeedInSeconds * (speedIncreaseOnMountRatio - 1f);
		SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.AddTemporarySpeedModifier(speedAddition);
		
		transform.localScale = oldScale * scaleOnMount;
		
		originalRotation = MountedCharacter.transform.localRotation;
		
		CharacterController oldCont = MountedCharacter.GetComponent<CharacterController>();
		// The rider's CharacterController is off while it is parented to the mount and is switched
		// back on before the dismount bounce.
		oldCont.enabled = false;
		
		UtilityFunctions.OptionalPlayAudio(mountStartAudio);
		PlayCarryingAudio();
		
		mounted.AnimationTarget.Play(playerAnimationWhenMounted.name);
		MountedCharacter.Invincible = true;
		if (disarmPlayerOnMount){
			MountedCharacter.IsDisarmed = true;
		}
		UtilityFunctions.OptionalPlayParticles(onMountParticles);
	
		// StartMountSequence has no yield before its work, so Unity runs it inside this call and
		// the rider is already reparented when the layer changes below.
		StartCoroutine(StartMountSequence());
		
		// Adjust layer collisions
		gameObject.layer = LayerMask.NameToLayer(mountedLayer);
	}
	
	public virtual void ResetAnimationState() {
		if (MountedCharacter == null) {
			return;
		}
		MountedCharacter.PlayAnimation(playerAnimationWhenMounted.name, true);
	}
	
	public void UnMountPlayer() {
		// The null guard makes a second call, or a call before any mount, do nothing.
		if (MountedCharacter == null) {
			return;
		}
			
		SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.AddTemporarySpeedModifier(-speedAddition);
		
		MountedCharacter.transform.parent = oldParent;
		MountedCharacter.transform.localRotation = originalRotation;
		oldParent = null;
		
		transform.localScale = oldScale;
		CurrentState = MountState.Idle;
		MountedCharacter.Invincible = false;
		if (disarmPlayerOnMount){
			MountedCharacter.IsDisarmed = false;
		}
		UtilityFunctions.OptionalStopParticles(onMountParticles);
		
		CharacterController oldCont = MountedCharacter.GetComponent<CharacterController>();
		oldCont.enabled = true;
		
		StopCarryingAudio();
		
		MountedCharacter.Bounce(bouncePlayerOnDismount);
		MountedCharacter = null;
		gameObject.layer = LayerMask.NameToLayer(notMountedLayer);
	}
	
	protected IEnumerator StartMountSequence() {
		
		transform.position = MountedCharacter.transform.position;
		// The previous parent is saved so UnMountPlayer can put the rider back; it is cleared
		// there after use.
		oldParent = MountedCharacter.transform.parent;
		MountedCharacter.transform.parent = mountPosition;
		MountedCharacter.transform.localPosition = Vector3.zero;
		
		yield break;
	}
	
	protected void OnTriggerEnter(Collider coll) {
		// Collection happens only while someone is mounted, and the rider, not the mount, is
		// passed to Collect.
		if (MountedCharacter == null) {
			return;
		}
		Collectable collectable = coll.GetComponent<Collectable>();
		if (collectable != null) {
			collectable.Collect(MountedCharacter);
		}
	}
}
