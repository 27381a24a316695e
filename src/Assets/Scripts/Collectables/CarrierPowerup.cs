/*
 * Gives the player a carrier ride for a limited time, using the shared carrier from
 * IngameController. Activate either rejects the pickup, sending this powerup back to the object
 * pool, or activates the carrier and starts a coroutine that counts timeLeft down each frame. When
 * the count reaches zero, Deactivate runs and turns the carrier off. Refresh only resets timeLeft,
 * so the coroutine that is already running simply lasts longer.
 */
using UnityEngine;
using System.Collections;

public class CarrierPowerup : Powerup
{
    /// <summary>
    /// Seconds of carrying left; WaitForCarrierToTravel and Refresh both write it.
    /// </summary>
    protected float timeLeft;

    public override bool Activate(PlayerCharacter cha)
    {
        var carrierController = IngameController.Instance.carrierController;
        // The pickup is refused if the carrier is busy, if the character is reserved for carrying,
        // is not alive, or is already being carried.
        if(carrierController.GetCurrentCarrier().IsCarrying || cha.IsPlayerCharacterReservedForCarrying || cha.VitalityStatus != BattleEntity.Vitality.Alive || cha.CurrentState == RunningCharacter.CharacterState.Carried)
        {
            // ObjectPool.Return takes its argument by ref, and 'this' cannot be passed by ref, so
            // a local copy is used.
            CarrierPowerup self = this;
            ObjectPool.Return(ref self);
            return false;
        }

        base.Activate(cha);

        IngameController.Instance.carrierController.GetCurrentCarrier().Activate();
        timeLeft = CalculateDuration();
        StartCoroutine(WaitForCarrierToTravel(cha));
        return true;
    }

    public override void Refresh()
    {
        // If the duration is 5 and Refresh comes 3 seconds in, timeLeft goes back to 5, so the
        // ride lasts 8 seconds in total.
        timeLeft = CalculateDuration();
    }

    protected override void Deactivate()
    {
        base.Deactivate ();

        IngameController.Instance.carrierController.GetCurrentCarrier().Deactivate(false);
    }

    protected IEnumerator WaitForCarrierToTravel(PlayerCharacter cha)
    {
        while(timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            yield return null;
        }

        Deactivate();
    }
}
