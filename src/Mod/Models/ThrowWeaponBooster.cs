/*
 * Adds a booster that throws weapons when the player tries to jump. Activate attaches the carry
 * visuals to a customization slot, subscribes to jump attempts, pre-generates pooled weapons and
 * sets the jump count that triggers a throw. An accepted jump attempt starts ThrowSequence, which
 * sets the throwing flag to block overlapping sequences and starts one Throw coroutine per point
 * of currentPrimaryAttribute. Each Throw takes a random prototype from the pool and fires it at a
 * random angle, with a force that depends on the player's move speed. ShowInUI and HideFromUI
 * attach the same visuals to a preview transform and move them back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThrowWeaponBooster : Booster
{
    public Animation animationTarget;
    public AnimationClip animationToPlayOnThrow;

    public string carryTransformName = "body";
    public GameObject carryVisualsParent;
    public GameObject[] carryVisuals;

    public Transform optionalWeaponSpawnNode;
    public float weaponSpawnDelay;
    public Vector3 weaponSpawnOffset = Vector3.zero;
    public ParticleSystem[] optionalAttackParticles;

    public FlyingWeapon[] weaponPrototypes;
    public float timeBetweenSpawn = 0.3f;
    protected bool throwing;

    public float projectileForceVariance = 10f;
    public int projectileForce = -20;
    public int minAngleShootDirection = 20;
    public int maxAngleShootDirection = 60;
    public int requiredJumpsAvailableCount = 2;
    public bool hideThrowVisualsOnThrow = true;

    public override void Activate()
    {
        base.Activate();

        if (carryVisuals != null && carryVisualsParent != null)
        {
            AttachCarryVisuals(player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot(carryTransformName).transform);
            ShowCarryVisuals(true);
        }
            

        // Removing before adding keeps the handler from being subscribed twice if Activate runs
        // again.
        player.OnJumpAttemptListeners -= PlayerTriedToJump;
        player.OnJumpAttemptListeners += PlayerTriedToJump;
        foreach (FlyingWeapon w in weaponPrototypes)
        {
            SceneSingleton<PrespawnHandler>.Instance.Pregenerate(w, 10);
        }
        // Overrides the serialized default. For example, MaxJumps 3 makes a throw trigger only
        // when JumpsAvailable is exactly 2.
        requiredJumpsAvailableCount = player.MaxJumps - 1;
        throwing = false;
    }

    public override void Deactivate()
    {
        if (player != null)
        {
            player.OnJumpAttemptListeners -= PlayerTriedToJump;
        }
        base.Deactivate();
    }

    public override void ShowInUI(Transform position)
    {
        if (carryVisuals != null && carryVisualsParent != null)
        {
            CustomizationItemHandler cus = position.GetComponent<CustomizationItemHandler>();
            if (cus == null)
            {
                // Without a customization handler, the visuals go straight onto the given
                // transform.
                AttachCarryVisuals(position);
            }
            else
            {
                AttachCarryVisuals(cus.GetCustomizationSlot(carryTransformName).transform);
            }

            
            ShowCarryVisuals(true);
        }           
    }

    public override void HideFromUI(Transform position)
    {
        if (carryVisuals != null && carryVisualsParent != null)
        {
            // This only moves the visuals back under the booster and does not hide them.
            DetachCarryVisuals();            
        }
    }

    void OnDrawGizmos()
    {
         Gizmos.color = Color.yellow;
         Quaternion egg = Quaternion.AngleAxis(-minAngleShootDirection, Vector3.forward);
         // Draws the minimum and maximum throw directions using the same rotation as Throw, scaled
         // by projectileForce only, without the player's speed term.
         Vector3 start = ((Vector3)(projectileForce * (egg * Vector3.left))) + transform.position;
        Gizmos.DrawLine(transform.position, start);


        Quaternion egg2 = Quaternion.AngleAxis(-maxAngleShootDirection, Vector3.forward);
        Vector3 end = ((Vector3)(projectileForce * (egg2 * Vector3.left))) + transform.position;
        Gizmos.DrawLine(transform.position, end);
        Gizmos.color = Color.magenta;
    }

    protected void PlayerTriedToJump(BoostablePlayerCharacter cha)
    {
        if (throwing || cha.CurrentState == RunningCharacter.CharacterState.Carried || cha.IsPlayerCharacterReservedForCarrying || cha.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
        {
            return;
        }

        // Jump attempts with any other number of jumps left are ignored.
        if (cha.JumpsAvailable != requiredJumpsAvailableCount)
        {
            return;
        }

        StartCoroutine(ThrowSequence());
    }

    protected virtual IEnumerator ThrowSequence()
    {
        throwing = true;
        if (hideThrowVisualsOnThrow)
        {
            ShowCarryVisuals(false);
        }

        if (animationTarget != null && animationToPlayOnThrow != null)
        {
            animationTarget.Play(animationToPlayOnThrow.name);
        }

        // Each Throw runs as its own coroutine, so weaponSpawnDelay does not add to the spacing.
        // With timeBetweenSpawn at 0, all throws start in the same frame.
        for (int i = 0; i < currentPrimaryAttribute; ++i)
        {
            StartCoroutine(Throw());
            if (timeBetweenSpawn > 0f)
            {
                yield return new WaitForSeconds(timeBetweenSpawn);
            }
        }

        // The visuals can reappear before delayed weapons have spawned, because the in-flight
        // Throw coroutines are not awaited.
        if (hideThrowVisualsOnThrow)
        {
            ShowCarryVisuals(true);
        }
        throwing = false;
    }

    protected IEnumerator Throw()
    {
        Transform spawnTransform = optionalWeaponSpawnNode != null ? optionalWeaponSpawnNode : this.transform;
        int projForce = projectileForce;

        // The variance is centred on zero. With a variance of 10, the offset ranges from -5 to +5,
        // so a force of -20 becomes -25 to -15 after rounding.
        float forceVariance = -projectileForceVariance * 0.5f + UnityEngine.Random.value * projectileForceVariance;
        projForce += Mathf.RoundToInt(forceVariance);
        if (weaponSpawnDelay > 0)
        {
            yield return new WaitForSeconds(weaponSpawnDelay);
        }

        UtilityFunctions.OptionalPlayParticles(optionalAttackParticles);

        FlyingWeapon weaponPrototype = UtilityFunctions.GetRandomEntryFromList(weaponPrototypes);
        FlyingWeapon weaponInstance = ObjectPool.Get<FlyingWeapon>(weaponPrototype);
        weaponInstance.transform.position = spawnTransform.position;

        // Integer Random.Range excludes the maximum, so the defaults give angles from 20 to 59.
        int angle = UnityEngine.Random.Range(minAngleShootDirection, maxAngleShootDirection);
        Quaternion rot = Quaternion.AngleAxis(-angle, Vector3.forward);
        Vector3 dir = rot * Vector3.left;
        // The speed along dir is the player's current move speed plus projForce. For example, a
        // speed of 30 with projForce -20 gives 10, and the weapon is passed the IngameController
        // transform.
        weaponInstance.ShootToDirection(dir * (SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds + projForce), SceneSingletonRequireExisting<IngameController>.Instance.transform);
        yield return null;
    }

    protected void ShowCarryVisuals(bool val)
    {
        if (carryVisuals == null)
        {
            return;
        }

        foreach (GameObject v in carryVisuals)
        {
            v.SetActive(val);
        }
    }

    protected void DetachCarryVisuals()
    {
        if (carryVisualsParent == null)
        {
            return;
        }
        carryVisualsParent.transform.parent = transform;
    }

    protected void AttachCarryVisuals(Transform carryTransform)
    {        
        // Setting parent keeps the world scale by changing the local scale, so the original local
        // scale is restored afterwards and the visuals are centred on the slot.
        Vector3 realScale = carryVisualsParent.transform.localScale;
        carryVisualsParent.transform.parent = carryTransform;
        carryVisualsParent.transform.localScale = realScale;
        carryVisualsParent.transform.localPosition = Vector3.zero;
    }
}
