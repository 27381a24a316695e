/*
 * Runs a repeating attack cycle for a companion: Activate starts a coroutine that advances a timer
 * while not paused, runs Attack whenever the timer reaches the chosen attribute value, and then
 * resets the timer to zero. IsAttackActionActive is true only while an Attack call is being
 * awaited. Subclasses can override Attack.
 */
using UnityEngine;
using System.Collections;

public abstract class AttackAction : CompanionAction
{
    public AnimationClip attackAnimation;
    public AudioClip attackAudio;
    public float waitBeforeDealingDamage = 0.3f;
    public float initializationTime = 2f;

    public bool IsAttackActionActive { get; protected set; }

    public override void Activate(BattleEntity target)
    {
        base.Activate(target);
        StartCoroutine(CheckForAttackingLoop());
    }

    protected IEnumerator CheckForAttackingLoop()
    {
        // The chosen attribute is both the interval between attacks and the timer target.
        float attribute = useSecondaryAttributeInsteadOfPrimary ? secondaryAttribute : primaryAttribute;
        // The first attack comes after initializationTime rather than a full interval. For
        // example, attribute 5 and initializationTime 2 start the timer at 3, so the first attack
        // fires after 2 unpaused seconds and later ones every 5 seconds plus the attack's own
        // duration.
        float currentTimer = attribute - initializationTime;
        while (true)
        {
            while(currentTimer < attribute)
            {
                while(isPaused)
                {
                    yield return null;
                }
                currentTimer += Time.deltaTime;
                yield return null;
            }
            // If paused once the timer is full, the loop yields a frame and checks again, so the
            // attack fires on the first unpaused frame.
            if (!isPaused)
            {
                IsAttackActionActive = true;
                yield return StartCoroutine(Attack());
                IsAttackActionActive = false;
                currentTimer = 0f;
            }
            else
            {
                yield return null;
            }
        }
    }

    protected virtual IEnumerator Attack()
    {
        UtilityFunctions.OptionalPlayAudio(attackAudio);
        // With no animation, neither the wait nor the cleanup handler runs, so the attack finishes
        // in the same frame.
        if (attackAnimation != null)
        {
            owner.PlayAnimation(attackAnimation.name, false);           
            if (owner.AnimationTarget != null)
            {
                while (owner.AnimationTarget.IsPlaying(attackAnimation.name))
                {
                    yield return null;
                }
            }
            if (AfterActionAnimationCleanupHandler != null)
            {
                AfterActionAnimationCleanupHandler.Invoke();
            }
        }
    }
}
