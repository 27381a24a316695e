/*
 * While enabled, this component waits timeBetweenSpawn seconds, then fires a pooled arrow leftward
 * from its own position and plays a shooting animation on the player, repeating indefinitely. A
 * shot is skipped while the player is missing, carried, reserved for carrying or not alive.
 */
using System.Collections;
using UnityEngine;

public class ShootArrow : MonoBehaviour {

	public FlyingWeapon[] weapon;
    private bool isShooting = false; 
    public float timeBetweenSpawn = 5f;
    public float projectileSpeed = 10f;
    public float projectileAliveTime = 2f;
    private BoostablePlayerCharacter cha;
    public AnimationClip playerAnimationWhenShootArrow;

    private void OnEnable()
    {
        // Spawn arrow every timeBetweenSpawn seconds if player is running
        StartCoroutine(TryShootArrowSequence());
        // The player is assigned after the coroutine starts, but the coroutine's first wait means
        // it is already set when first used.
        cha = SceneSingletonRequireExisting<IngameController>.Instance.Player;
    }

    // Continue shooting arrows if player not dead and not being carried
    protected void ShootArrowSequence()
    {
        if (cha == null)
        {
            return;
        }
        if (isShooting || cha.CurrentState == RunningCharacter.CharacterState.Carried || 
            cha.IsPlayerCharacterReservedForCarrying || cha.VitalityStatus != VitalityStatus.Alive)
        {
            return;
        }
        StartCoroutine(Attack());
        var arrow = ObjectPool.Get<ArrowController>(UtilityFunctions.GetRandomEntryFromList(weapon), false);
        // Arrow scale grows with score as 1 + 3·atan(score/100000). A score of 0 gives 1, 100000
        // gives about 3.36, and the scale approaches 1 + 3·π/2 ≈ 5.71.
        arrow.transform.localScale = Vector3.one * (1 + 3 * Mathf.Atan(SceneSingletonRequireExisting<IngameController>.Instance.Score / 100000f));
        Debug.Log(1 + Mathf.Atan(SceneSingletonRequireExisting<IngameController>.Instance.Score / 100000f));
        arrow.transform.position = transform.position;
        arrow.SetupParticles();
        // Adding the player's current move speed keeps the arrow's speed relative to the player at
        // projectileSpeed.
        arrow.ShootToDirection(Vector3.left * SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds + Vector3.left * projectileSpeed, SceneSingletonRequireExisting<IngameController>.Instance.transform);
        // Arrows still alive after projectileAliveTime are destroyed.
        StartCoroutine(UtilityFunctions.DestroyBattleEntityAfterTimeIfAlive(arrow, projectileAliveTime));
    }
    private IEnumerator TryShootArrowSequence() {
		while(true) {
			yield return new WaitForSeconds(timeBetweenSpawn);
			
			ShootArrowSequence();
		}
	}
    protected IEnumerator Attack() {
        // No animation plays while the player is jumping or the player's shared logic is
        // suspended.
        if ( cha.IsCommonLogicOverridden() || cha.CurrentState == RunningCharacter.CharacterState.Jumping) {
            yield break;
        }

        cha.AnimationTarget.Stop();
        cha.PlayAnimation(playerAnimationWhenShootArrow.name, false, 0.3f);
        // Wait until the animation finishes
        while (cha.AnimationTarget.IsPlaying(playerAnimationWhenShootArrow.name))
        {
            yield return null;
        }

        // After the animation, running resumes unless the player started jumping during it.
        if (cha.CurrentState != RunningCharacter.CharacterState.Jumping)
        {
            StartCoroutine(cha.Run());
        }

    }

}
