/*
 * Kills the battle entity on this object, once per enable, as soon as the player is reserved for
 * carrying or is in the Carried state.
 */
using UnityEngine;

public class DestroyBattleEntityOnPlayerCarry : MonoBehaviour
{
	protected BattleEntity target;
	protected bool entityKilled;

	private void OnEnable ()
	{
		target = GetComponent<BattleEntity> ();
		entityKilled = false;
	}

	private void Update ()
	{
		if (target == null || entityKilled) {
			return;
		}

		// Kill the attached battle entity if carried
		if (SceneSingletonRequireExisting<IngameController>.Instance.Player.IsPlayerCharacterReservedForCarrying || SceneSingletonRequireExisting<IngameController>.Instance.Player.CurrentState == RunningCharacter.CharacterState.Carried) {
			// Set before Die so that Update stops checking after the single kill.
			entityKilled = true;
			target.Die (BattleEntity.DamageSourceType.OutOfScreen);
		}
	}
}
