using UnityEngine;
using System.Collections;

/*
 * This booster adds extra upward force after a delay when the player jumps once while in the air.
 * 
 * This booster doesn't have an GameObject visuals.
 */
public class ExtraForceOnDoubleJumpBooster : Booster
{
    /* Animation to play when player does the double jump.*/
    public AnimationClip doubleJumpAnimation;

    /// <summary>
    /// Applied upward as an impulse, so it is mass-dependent.
    /// </summary>
    public float extraDoubleJumpForce = 10f;

    public float extraForceDelay = 1f;

    /* Position in UI is not specified, it would be counterintuitive (it has no visuals).*/
    public override void ShowInUI(Transform position)
    {
    }

    public override void HideFromUI(Transform position)
    {
    }

    /* Activates the abilities. */
    public override void Activate ()
	{
		base.Activate();
        // Removing the handler before adding it keeps a repeated Activate from registering
        // PlayerTriedToJump twice, which would start two coroutines per jump.
        player.OnJumpAttemptListeners -= PlayerTriedToJump;
        player.OnJumpAttemptListeners += PlayerTriedToJump;

        if (doubleJumpAnimation != null)
        {
            player.secondJumpAnimation = doubleJumpAnimation;
        }

    }

    public override void Deactivate()
    {
        if (player != null)
        {
            player.OnJumpAttemptListeners -= PlayerTriedToJump;
        }
        base.Deactivate();
    }

    /* Callback for OnJumpAttempt. */
    void PlayerTriedToJump(BoostablePlayerCharacter cha)
	{
	    if (cha.CurrentState == RunningCharacter.CharacterState.Carried ||
	        cha.IsPlayerCharacterReservedForCarrying ||
	        cha.VitalityStatus != RunningCharacter.VitalityStates.Alive)
			return;
		//Only do this when the second jump is made.
		if (cha.JumpsAvailable != 1)
			return;
		
		StartCoroutine(AddExtraForceAfterTime(cha, extraForceDelay));
	}

	IEnumerator AddExtraForceAfterTime(BoostablePlayerCharacter cha, float time)
	{
		// With no positive delay the force is applied at once instead of waiting.
		if (time > 0)
			yield return new WaitForSeconds(time);
		// The character can die or be carried during the wait, so its state is checked again
		// before pushing.
		if (cha.VitalityStatus != RunningCharacter.VitalityStates.Alive || 
		    cha.CurrentState == RunningCharacter.CharacterState.Carried)
		    yield break;
		cha.AddForce(Vector3.up * extraDoubleJumpForce, ForceMode.Impulse);
	}

}
