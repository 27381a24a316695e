/*
 * Makes a running companion with three states: normal, recovering and berzerk. IngameController
 * reports each death, and EnemyHasDied counts only kills made by this knight while it is in the
 * normal state. Each counted kill starts either a stumble and recovery or, once the count reaches
 * secondaryAttribute, a berzerk period with a larger scale, a separate weapon and looping audio.
 * Both timed states end in TransitionNormal, which restores the attack collider, animation set and
 * audio source and restarts running. The activation indicator shows kill progress.
 */
using UnityEngine;
using System.Collections;

public class MadKnight : RunningCompanion {
	public Vector3 scaleOnBerzerk = new Vector3(2f, 2f, 2f);
	public float baseRecoveryTime = 5f;
	public float recoveryScalePerLevel = -0.1f; 
	public MeleeWeapon berzerkWeapon;
	public AudioClip berzerkAudio;
	
	private Vector3 originalScale = Vector3.one;
	
	public Collider normalAttackCollider;
	
	public AnimationClip stumbleAnimation;
	public float stumbleTime = 1f;
	public float stumbleDistance = 10f;
	public CompanionAction extraAction;
	
	public ChangeAnimationSetsForRunningCharacter animationSets;
	
	public ActivationIndicator activationIndicator;
	
	private enum KnightState {
		normal,
		recovering,
		berzerk
	}
	
	private KnightState knightState;
	
	private float originalHorizontalOffset;
	
	private int enemiesKilled;
	
	/// <summary>
	/// Recovery gets shorter as primaryAttribute grows. With base 5 and scale -0.1, a
	/// primaryAttribute of 10 gives 4 seconds.
	/// </summary>
	private float CurrentRecoveryTime {
		get {
			return baseRecoveryTime + recoveryScalePerLevel * primaryAttribute;
		}
	}
	
	/// <summary>
	/// Berzerk lasts primaryAttribute seconds.
	/// </summary>
	private float CurrentBerzerkTime {
		get {
			return primaryAttribute;
		}
	}
	
	
	private AudioSource berzerkAudioSource;
	
	public override void StartRunning ()
	{
		base.StartRunning ();
		// Unsubscribing first keeps one handler across repeated StartRunning calls; OnDestroy
		// removes it for good.
		SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= EnemyHasDied;
		SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += EnemyHasDied;
		knightState = KnightState.normal;
		originalHorizontalOffset = horizontalOffsetFromHeroWhenRunning;
		
		activationIndicator.UpdateState(0f, false);
		
		// The scale captured here is what Berzerk restores when the rage ends.
		originalScale = transform.localScale;
		
		extraAction.SetPrimaryAttribute(primaryAttribute);
		extraAction.SetSecondaryAttribute(secondaryAttribute);		
		extraAction.Activate(this);
	}
	
	void OnDestroy() {
		// The handler is removed only while the controller still exists, since it may already be
		// gone when this object is destroyed.
		if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= EnemyHasDied;
		}
	}	
	
	private void EnemyHasDied(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from) {
		// Only kills by this knight are counted
		if (from != this) {
			return;
		}
		
		// Kills while recovering or in a berzerk rage are not counted
		if (knightState != KnightState.normal) {
			return;
		}
		
		enemiesKilled++;
		
		// Progress is kills divided by secondaryAttribute. With 3 needed, the first and second
		// kills show one third and two thirds and each starts a recovery; the third starts berzerk
		// and resets the count.
		activationIndicator.UpdateState(enemiesKilled / secondaryAttribute, true);		
		
		if (enemiesKilled >= secondaryAttribute) {
			TransitionBerzerk();
		} else {
			TransitionRecover();
		}
	}
	
	private void TransitionBerzerk() {
		knightState = KnightState.berzerk;
		
		walkAudio = berzerkAudio;
		
		// The exclusive source is requested once and kept until TransitionNormal returns it. If
		// none is available, the rage runs without this audio.
		if (berzerkAudioSource == null) {
			berzerkAudioSource = AudioManager.GetExclusiveSource(this);
		}
		
		if (berzerkAudioSource != null) {
			berzerkAudioSource.loop = true;
			berzerkAudioSource.clip = walkAudio;
			berzerkAudioSource.Play();
		}
		
		enemiesKilled = 0;
		// The normal attack collider stays off in both timed states; only TransitionNormal turns
		// it back on.
		normalAttackCollider.enabled = false;
		animationSets.SetupAnimatonSet(this, 2);
		PlayAnimation(walkAnimation.name, true);
		StartCoroutine(Berzerk());
	}
	
	private void TransitionRecover() {
		knightState = KnightState.recovering;
		normalAttackCollider.enabled = false;
		animationSets.SetupAnimatonSet(this, 1);
		StartCoroutine(Recover());
	}
	
	private void TransitionNormal() {
		knightState = KnightState.normal;
		
		if (berzerkAudioSource != null) {
			berzerkAudioSource.Stop();
			AudioManager.ReturnExclusiveSource(berzerkAudioSource);
			berzerkAudioSource = null;
		}
		
		normalAttackCollider.enabled = true;
		animationSets.SetupAnimatonSet(this, 0);
		StartCoroutine(Run());
	}
	
	private IEnumerator Berzerk() {
		transform.localScale = this.scaleOnBerzerk;
		berzerkWeapon.gameObject.SetActive(true);
		yield return new WaitForSeconds(CurrentBerzerkTime);
		berzerkWeapon.gameObject.SetActive(false);
		activationIndicator.UpdateState(0f, false);
		
		transform.localScale = originalScale;
		TransitionNormal();
	}
	
	private IEnumerator Recover() {
		
		// The first phase pushes the running offset out by stumbleDistance over stumbleTime
		// seconds, for example 10 units over 1 second. Meanwhile walkAnimation points at the
		// stumble clip, and it is restored afterward.
		float invTime = 1f / stumbleTime;
		float t = 0f;
		
		AnimationClip originalAnim = walkAnimation;
		walkAnimation = stumbleAnimation;
		
		PlayAnimation(stumbleAnimation.name, true);
		while (t < 1f) {
			t = Mathf.Clamp01(t);
			t += Time.deltaTime * invTime;
			horizontalOffsetFromHeroWhenRunning = originalHorizontalOffset + t * stumbleDistance;
			yield return null;
		}
		
		walkAnimation = originalAnim;
		PlayAnimation(walkAnimation.name, true);
		
		// The second phase brings the offset back to its original value over CurrentRecoveryTime
		// seconds.
		invTime = 1f / CurrentRecoveryTime;
		t = 0f;
		while (t < 1f) {
			t = Mathf.Clamp01(t);
			t += Time.deltaTime * invTime;
			horizontalOffsetFromHeroWhenRunning = originalHorizontalOffset + (1f - t) * stumbleDistance;
			yield return null;
		}

		TransitionNormal();
	}
}
