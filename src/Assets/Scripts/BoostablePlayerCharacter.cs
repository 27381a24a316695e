using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostablePlayerCharacter : PlayerCharacter
{
	public delegate void OnEnemyEntityEncountered (BoostablePlayerCharacter cha, BattleEntity entity);
	public event OnEnemyEntityEncountered OnEnemyEntityEncounteredListeners;

	/// <summary>
	/// Called when the character attacks.
	/// </summary>
	public delegate void OnAttack (BoostablePlayerCharacter cha);
	public event OnAttack OnAttackListeners;

	/// <summary>
	/// Called when the character has landed on the ground.
	/// </summary>
	public delegate void OnLanding (BoostablePlayerCharacter cha);
	public event OnLanding OnLandingListeners;

	/// <summary>
	/// Called when the character jumps first time.
	/// </summary>
	public delegate void OnFirstJump (BoostablePlayerCharacter cha);
	public event OnFirstJump OnFirstJumpListeners;

	/// <summary>
	/// Called when the character jumps the second time.
	/// </summary>
	public delegate void OnSecondJump (BoostablePlayerCharacter cha);
	public event OnSecondJump OnSecondJumpListeners;

	/// <summary>
	/// Called when the character tries to jump.
	/// </summary>
	public delegate void OnJumpAttempt (BoostablePlayerCharacter cha);
	public event OnJumpAttempt OnJumpAttemptListeners;

	/// <summary>
	/// Called when the player disables or enables actions.
	/// </summary>
	public delegate void OnHoldingActionToggled (BoostablePlayerCharacter cha, bool val);
	public event OnHoldingActionToggled OnHoldingActionToggledListeners;

	/// <summary>
	/// This delegate allows something to hook in to modify the damage of this character.
	/// </summary>
	public delegate void DamageMitigator (BoostablePlayerCharacter cha, ref int damage, BattleEntity ent, BattleEntity.DamageSourceType dtype);

	public List<DamageMitigator> DamageMitigators { get; private set; }

	protected override void Awake ()
	{
		base.Awake ();

		DamageMitigators = new List<DamageMitigator> ();
	}

	public override bool TakeDamage (int dmg, BattleEntity from, BattleEntity.DamageSourceType sourceType)
	{
		if (Invincible) {
			return false;
		}

		// Ask damage mitigators if they want to take something into account
		if (DamageMitigators.Count > 0) {
			var loopMitList = new List<DamageMitigator> (DamageMitigators);

			foreach (var mitigator in loopMitList) {
				mitigator (this, ref dmg, from, sourceType);
			}
		}

		if (dmg <= 0.0f) {
			return false;
		}

		return base.TakeDamage (dmg, from, sourceType);
	}

	public override void EnemyEntityEncountered (BattleEntity ent)
	{
		if (OnEnemyEntityEncounteredListeners != null) {
			OnEnemyEntityEncounteredListeners (this, ent);
		}

		base.EnemyEntityEncountered (ent);
	}

	public override void HoldingActionToggled (bool val)
	{
		base.HoldingActionToggled (val);

		if (OnHoldingActionToggledListeners != null) {
			OnHoldingActionToggledListeners (this, val);
		}
	}

	/// <summary>
	/// Jump public method, notifies jump attempt listeners before jumping.
	/// </summary>
	public override IEnumerator Jump ()
	{
		if (OnJumpAttemptListeners != null) {
			OnJumpAttemptListeners (this);
		}

		yield return StartCoroutine (base.Jump ());
	}

	protected override IEnumerator Attack ()
	{
		if (OnAttackListeners != null) {
			OnAttackListeners (this);
		}

		yield return StartCoroutine (base.Attack ());
	}

	public override IEnumerator Land ()
	{
		if (OnLandingListeners != null) {
			OnLandingListeners (this);
		}

		yield return StartCoroutine (base.Land ());
	}

	protected override void JumpedOnce ()
	{
		if (OnFirstJumpListeners != null) {
			OnFirstJumpListeners (this);
		}

		base.JumpedOnce ();
	}

	protected override void JumpedTwice ()
	{
		if (OnSecondJumpListeners != null) {
			OnSecondJumpListeners (this);
		}

		base.JumpedTwice ();
	}
}
