/*
 * Companion that steps in when the player is about to die from a gap. Activate adds
 * PlayerAboutToDie to the player's before-death hooks, and that handler claims the death by
 * returning true. The rescue coroutine drives saverLogic through reaching, grabbing, an optional
 * carry and letting go. It then clears enemies near the landing spot, flies off and counts down a
 * cooldown taken from the chosen attribute. Listeners hear true when a rescue starts and false
 * only once that cooldown is over.
 */
using System.Collections;
using UnityEngine;

public class GapSaveAction : CompanionAction
{
    public delegate void GapSaverStateChanged(bool isActive);
    public event GapSaverStateChanged GapSaverStateChangedListeners;

    public bool IsGapSaveActive { get; protected set; }
    public float flightExtendTime = 5f;
    public float carrySpeed = 2f;
    public float landingAreaDamageRadius = 20f;
    public SaverLogic saverLogic;
    public GameObject visualsToHideOnInactive;

    /// <summary>
    /// Forwards straight to saverLogic, so saverLogic must be assigned before this is read or set.
    /// </summary>
    public bool DelayRescue { get { return saverLogic.DelayRescue; } set { saverLogic.DelayRescue = value; } }

    /// <summary>
    /// Cooldown in seconds; a save can start only when this is zero or below.
    /// </summary>
    protected float timeUntilSaveReady;
    protected bool saveActionPending;

    public override void Activate(BattleEntity target)
    {
        base.Activate(target);
        timeUntilSaveReady = 0f;
        SceneSingletonRequireExisting<IngameController>.Instance.Player.CustomBeforeDeathSequence.Add(PlayerAboutToDie);
        saveActionPending = false;
    }

    protected bool PlayerAboutToDie(PlayerCharacter cha, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        // Declines by returning false for any other damage type, while the cooldown runs, or while
        // a rescue sequence is still going.
        if (reason != BattleEntity.DamageSourceType.Gap || timeUntilSaveReady > 0 || IsGapSaveActive)
        {
            return false;
        }

        // If saverLogic is already in its OnRescue state, no new sequence starts, but the death is
        // still claimed by returning true.
        if (saverLogic.CurrentState != SaverLogic.RescueState.OnRescue)
        {
            if (GapSaverStateChangedListeners != null)
            {
                GapSaverStateChangedListeners(true);
            }
            StartCoroutine(PlayerRescueSequence(cha));
        }

        return true;
    }

    protected IEnumerator PlayerRescueSequence(PlayerCharacter player)
    {
        IsGapSaveActive = true;
        // Movement override stays on through the whole sequence, including the fly-away and the
        // cooldown wait.
        IsActionOverridingMovement = true;

        yield return StartCoroutine(saverLogic.GoToRescue(player));
        yield return StartCoroutine(saverLogic.RescuePlayer());

        if (flightExtendTime > 0f)
        {
            yield return StartCoroutine(Carry(flightExtendTime));
        }

        yield return StartCoroutine(saverLogic.LetGoOfPlayer());

        UtilityFunctions.DestroyEnemiesAroundArea(player,transform.position, landingAreaDamageRadius);

        // The cooldown is set only after landing, from the secondary attribute when the flag is
        // set and otherwise from the primary one.
        timeUntilSaveReady = useSecondaryAttributeInsteadOfPrimary ? secondaryAttribute : primaryAttribute;

        yield return StartCoroutine(FlyAway());
        // Flags are cleared only after the cooldown has fully elapsed, so IsGapSaveActive also
        // blocks new saves during that time.
        yield return StartCoroutine(WaitForActivation());

        if (GapSaverStateChangedListeners != null)
        {
            GapSaverStateChangedListeners(false);
        }
        IsActionOverridingMovement = false;
        IsGapSaveActive = false;
    }

    protected IEnumerator Carry(float time)
    {
        PlayerTarget playerTarget = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget;
        // The modifier is the gap between carrySpeed and the current run speed, e.g. run speed 5
        // and carrySpeed 2 give -3. The same amount is taken back once the carry ends.
        float addition = carrySpeed - playerTarget.CurrentRunSpeedInSeconds;
        playerTarget.AddTemporarySpeedModifier(addition);

        while (time > 0)
        {
            time -= Time.deltaTime;

            Vector3 pos = transform.position;
            // Drifts the companion left by carrySpeed units per second while carrying.
            pos.x += -carrySpeed * Time.deltaTime;
            transform.position = pos;

            yield return null;
        }

        playerTarget.AddTemporarySpeedModifier(-addition);
    }

    protected IEnumerator FlyAway()
    {
        // Targets a point 100 units straight above, then hides the visuals once the move finishes.
        Vector3 target = transform.position + Vector3.up * 100f;
        yield return StartCoroutine(UtilityFunctions.MoveToPosition(transform, transform.position, target, 0.3f));

        if (visualsToHideOnInactive != null)
        {
            visualsToHideOnInactive.SetActive(false);
        }
    }

    protected IEnumerator WaitForActivation()
    {
        // Counts the cooldown down by frame time, then shows the visuals again.
        while(timeUntilSaveReady > 0)
        {
            timeUntilSaveReady -= Time.deltaTime;
            yield return null;
        }

        if (visualsToHideOnInactive != null)
        {
            visualsToHideOnInactive.SetActive(true);
        }
    }

    public override float GetForceX()
    {
        return 0f;
    }

    public override float GetForceY()
    {
        return 0;
    }
}
