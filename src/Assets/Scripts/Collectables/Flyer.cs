/*
 * Carries a collectable across the screen and drops it when shot down. SpawnFlyer creates the
 * carrier through the battle spawner and starts a coroutine that flies it to a random height at
 * the right edge of the viewport. While flyingToPosition is set, damage is ignored and the
 * collectable is disabled. After arrival, Update drifts the carrier left at a fraction of the
 * player's speed. TakeDamage sets carriedDropped and hands the rigidbody to physics so the load
 * falls. Update or the collection callback then finishes it off through Die, which also despawns
 * the collectable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Flyer : ActiveBattleEntity
{
    public AnimationClip animationToPlay;
    public MeshRenderer[] carrierVisuals;
    public ParticleSystem[] flyerParticles;
    public Collectable collectable;
    /// <summary>
    /// When set, shooting the carrier down gives the collectable straight to the player instead of
    /// only dropping it.
    /// </summary>
    public bool collectCollectableOnDestruct;

    public bool onlyDestroyableByPlayer;

    /// <summary>
    /// Set by TakeDamage and cleared by Respawn. While it is set, drift, collisions and further
    /// damage are ignored, and Update waits for the collectable to be collected.
    /// </summary>
    protected bool carriedDropped;
    /// <summary>
    /// True only while FlyFromPosition runs. It blocks damage and the leftward drift in Update.
    /// </summary>
    protected bool flyingToPosition;

    /// <summary>
    /// Fraction of the player's move speed used for the drift; a player speed of 10 units/s gives 8
    /// units/s.
    /// </summary>
    public float moveSpeedRatioFromCamera = 0.8f;

    public float flySpeedRatio = 1.4f;
    /// <summary>
    /// Viewport y range (0 bottom, 1 top) from which the hover height is picked; equal bounds use
    /// that exact height.
    /// </summary>
    public float minHeightInScreenSpace = 1f;
    public float maxHeightInScreenSpace = 1f;

    public bool destroyIfCollectableCollected = true;

    float speed = 1f;

    public static Flyer SpawnFlyer(Flyer proto, Vector3 from)
    {
        // The proto must yield a Flyer, because the as-cast gives null otherwise and FlyFrom would
        // then throw.
        var flyer = SceneSingleton<BattleEntitySpawner>.Instance.CreateEntity(proto, from) as Flyer;
        flyer.FlyFrom(from);
        return flyer;
    }

    public override void WakeUp()
    {
        base.WakeUp ();
        IsDisarmed = true;

        if (destroyIfCollectableCollected)
        {
            // Removing before adding keeps a single subscription when a pooled instance is woken
            // again.
            collectable.CollectableCollectedListeners -= CollectableDidGetCollected;
            collectable.CollectableCollectedListeners += CollectableDidGetCollected;
        }
    }

    void CollectableDidGetCollected(Collectable coll)
    {
        CollectableCollected();
        StartDyingSequence();
    }

    protected override void CollidedWithBattleEntity (BattleEntity ent, Collider coll)
    {
        // Disarmed or harmless entities, and any hit after the drop, deal no damage. Otherwise the
        // other entity's damage is applied.
        if(carriedDropped || ent.IsDisarmed || ent.damage <= 0)
            return;
        TakeDamage(ent.damage, ent, DamageSourceType.EnemyDefault);
    }

    public void FlyFrom(Vector3 position)
    {
        // The entry speed is fixed when the call is made; a player speed of 10 with ratio 1.4
        // flies at 14 units/s for the whole trip.
        StartCoroutine(FlyFromPosition(position, flySpeedRatio * IngameController.Instance.playerTarget.CurrentActualMoveSpeedInSeconds));
    }

    public override void Respawn()
    {
        base.Respawn ();

        if(AnimationTarget != null)
            AnimationTarget.Stop();
        if(collectable == null)
            collectable = GetComponent<Collectable>();

        collectable.Respawn();
        // Puts the collectable back at its local origin before the carrier is reused.
        collectable.transform.localPosition = Vector3.zero;
        carriedDropped = false;
        if(flyerParticles != null)
            foreach(var particle in flyerParticles)
                particle.Play();

        if(carrierVisuals != null)
        {
            foreach(var carrierVisual in carrierVisuals)
            {
                carrierVisual.enabled = true;
            }
        }

        if(AnimationTarget != null && animationToPlay != null)
        {
            AnimationTarget.Rewind(animationToPlay.name);
            AnimationTarget.Play(animationToPlay.name);
        }
        // Kinematic with no gravity, so only script movement moves it until TakeDamage hands it to
        // physics.
        rb.useGravity = false;
        rb.isKinematic = true;
    }

    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        if(carriedDropped || flyingToPosition)
            return false;

        // A null source, or one not acting as player, cannot destroy a player-only carrier.
        if(onlyDestroyableByPlayer && (from == null || !from.ActAsPlayer))
            return false;

        if(carrierVisuals != null)
        {
            foreach(var carrierVisual in carrierVisuals)
            {
                carrierVisual.enabled = false;
            }
        }
        if(eventsToDispatchOnDeath != null)
        {
            foreach(var ev in eventsToDispatchOnDeath)
                EventController.Instance.EventOccurred(ev);
        }
        // The AlreadyCollected check stops the collectable from being awarded twice.
        if (collectCollectableOnDestruct && !collectable.AlreadyCollected)
        {
            collectable.Collect(IngameController.Instance.Player);
            CollectableCollected();
        }


        // A dynamic rigidbody with gravity makes the carrier and its load fall.
        carriedDropped = true;
        rb.isKinematic = false;
        rb.useGravity = true;

        if(AnimationTarget != null && animationToPlay != null)
            AnimationTarget.Stop(animationToPlay.name);


        if(flyerParticles != null)
            foreach(var particle in flyerParticles)
                particle.Stop();


        if(dyingParticles != null) dyingParticles.Play();
        UtilityFunctions.OptionalPlayAudio(dyingAudio);
        if(dyingParticles != null) dyingParticles.Play();
        // Every path returns false, because the carrier is not killed here. Die comes later from
        // Update or from the collection callback.
        return false;
    }

    protected IEnumerator FlyFromPosition(Vector3 pos, float spd)
    {
        flyingToPosition = true;
        collectable.CollectableEnabled = false;
        // Near-equal bounds skip the random pick. For example, bounds of 0.6 and 0.8 give a height
        // somewhere in that range.
        float targetPosY = Mathf.Abs(minHeightInScreenSpace - maxHeightInScreenSpace) < 0.001f ? minHeightInScreenSpace : Random.Range(minHeightInScreenSpace, maxHeightInScreenSpace);

        if(AnimationTarget && animationToPlay != null)
        {
            // Rewinding and sampling pose the model at the clip's first frame, and stopping holds
            // that pose during the flight.
            AnimationTarget.Rewind(animationToPlay.name);
            AnimationTarget.Sample();
            AnimationTarget.Stop(animationToPlay.name);
        }
        transform.position = pos;

        while(true)
        {
            if(carriedDropped)
                break;
            // The target is recomputed every frame as the viewport's right edge (x = 1) at the
            // chosen height and the player's depth. This way it follows the moving camera.
            var playerPos = Camera.main.WorldToViewportPoint(target.transform.position);
            playerPos.x = 1f;
            playerPos.y = targetPosY;
            Vector3 targetPosition = Camera.main.ViewportToWorldPoint(playerPos);

            var rel = targetPosition - transform.position;
            var move = rel.normalized * spd * Time.deltaTime;

            // Snaps onto the target when the remaining distance is shorter than this frame's step.
            // For example, a gap of 0.1 with a step of 0.2 lands exactly on the target instead of
            // overshooting.
            if(rel.sqrMagnitude < move.sqrMagnitude)
            {
                transform.position = targetPosition;
                break;
            }
            transform.position = transform.position + move;
            yield return null;
        }
        if(AnimationTarget && animationToPlay != null)
        {
            AnimationTarget.Play(animationToPlay.name);
        }
        // The collectable can only be picked up once the carrier has arrived.
        collectable.CollectableEnabled = true;

        flyingToPosition = false;
    }

    protected virtual void CollectableCollected()
    {
    }

    void Update()
    {
        if(!carriedDropped && !flyingToPosition)
        {
            speed = IngameController.Instance.playerTarget.CurrentActualMoveSpeedInSeconds * moveSpeedRatioFromCamera;

            var pos = transform.position;
            pos.x -= speed * Time.deltaTime;
            transform.position = pos;
        }

        // The VitalityStatus check keeps Die from being called again on later frames.
        if(carriedDropped
           && collectable.AlreadyCollected
           && VitalityStatus == Vitality.Alive)
        {
            Die(DamageSourceType.EnemyDefault);
        }
    }

    public override void Die(DamageSourceType reason, BattleEntity from = null)
    {
        base.Die(reason, from);
        if(collectable != null)
        {
            collectable.Despawned();
        }
    }
}
