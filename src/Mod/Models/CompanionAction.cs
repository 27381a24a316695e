/*
 * Base component for companion behaviours. Activate stores the owning entity and clears the pause
 * flag, and Pause and Resume toggle that flag for subclasses to check. Booster attributes are
 * stored after a linear transform, and the force getters return zero unless a subclass overrides
 * them.
 */
using UnityEngine;

public abstract class CompanionAction : MonoBehaviour, IBoosterAttributeReceiver
{
    public bool useSecondaryAttributeInsteadOfPrimary;
    public bool IsActionOverridingMovement { get; protected set; }

    public float attributeBias;
    public float attributeScale = 1f;

    protected BattleEntity owner;
    protected float primaryAttribute = 1;
    protected float secondaryAttribute = 1;
    /// <summary>
    /// Starts out paused until Activate is called.
    /// </summary>
    protected bool isPaused = true;

    public System.Action AfterActionAnimationCleanupHandler { get; set; }

    public virtual void Activate(BattleEntity target)
    {
        owner = target;
        isPaused = false;
    }

    public virtual void Pause()
    {
        isPaused = true;
    }

    public virtual void Resume()
    {
        isPaused = false;
    }

    public void SetPrimaryAttribute(float attr)
    {
        // Both setters map the raw value through bias and scale. For example, bias 2, scale 0.5
        // and attr 4 store 4; the default bias of 0 and scale of 1 store the value unchanged.
        primaryAttribute = attributeBias + attr * attributeScale;
    }
    public void SetSecondaryAttribute(float attr)
    {
        secondaryAttribute = attributeBias + attr * attributeScale;
    }

    public virtual float GetForceY()
    {
        return 0;
    }

    public virtual float GetForceX()
    {
        return 0;
    }
}
