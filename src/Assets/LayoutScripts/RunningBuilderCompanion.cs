/*
 * Drives a companion that waits, finds a ground spot buildDistance units to its left, travels
 * there, damages enemies around that spot and then builds, over and over. CheckForBuildingLoop
 * chains these steps as awaited coroutines, and currentState, set by the travel and build steps,
 * switches GetForceX and GetForceY between normal following, chasing the spot and holding still.
 * Subclasses change what gets built by overriding SpawnObject.
 */
using System.Collections;
using UnityEngine;

public abstract class RunningBuilderCompanion : RunningCompanion
{
    protected enum BuilderState
    {
        Idle,
        GoingToBuild,
        Building
    }

    public ParticleSystem buildParticles;
    public AudioClip buildCannonAudio;

    public float initializationTime = 2f;
    public float buildDistance = 40f;
    public float killArea = 5f;
    public Vector3 buildOffset = Vector3.zero;

    protected BuilderState currentState;
    protected Vector3 buildingSpot;

    public override void StartRunning()
    {
        base.StartRunning();

        currentState = BuilderState.Idle;
        StartCoroutine(CheckForBuildingLoop());
    }

    protected virtual IEnumerator CheckForBuildingLoop()
    {
        // The timer starts initializationTime short of the period, so the first build starts after
        // initializationTime seconds. Later builds start primaryAttribute seconds after the
        // previous build finishes. For example, a period of 10 and an initialization time of 2
        // give a first wait of 2s.
        float currentTimer = primaryAttribute - initializationTime;
        while (true)
        {
            while (currentTimer < primaryAttribute)
            {
                currentTimer += Time.deltaTime;
                yield return null;
            }

            currentTimer = 0.0f;

            // Each step is awaited in turn, so enemies are damaged only after the companion
            // reaches the spot and before the build animation starts.
            yield return StartCoroutine(TryToFindBuildingSpot());
            yield return StartCoroutine(GoToBuildingSpot());
            DestroySurroundingEnemies();
            yield return StartCoroutine(Build());
        }
    }

    protected virtual void DestroySurroundingEnemies()
    {
        if (killArea > 0.0f)
        {
            // NameToLayer gives a layer index that the shift turns into a one-bit mask, so only
            // enemy-layer colliders within killArea of the spot are hit. Each one that has a
            // BattleEntity takes 100 damage.
            var enemiesInSpace = Physics.OverlapSphere(buildingSpot, killArea, 1 << LayerMask.NameToLayer("EnemyLayer"));
            foreach (var col in enemiesInSpace)
            {
                var ent = col.GetComponent<BattleEntity>();
                if (ent == null)
                {
                    continue;
                }

                ent.TakeDamage(100, this, BattleEntity.DamageSourceType.EnemyDefault);
            }
        }
    }

    protected virtual IEnumerator TryToFindBuildingSpot()
    {
        bool spotFound = false;
        while (!spotFound)
        {
            RaycastHit castInfo;
            // Casts straight down from 10 units above a point buildDistance to the left, up to 100
            // units, against the ground layer only. On a miss it tries again every half second, so
            // this step keeps waiting while no ground is found there.
            if (!Physics.Raycast(transform.position + Vector3.left * buildDistance + Vector3.up * 10f, Vector3.down, out castInfo, 100.0f, 1 << LayerMask.NameToLayer("GroundLayer")))
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                buildingSpot = castInfo.point + buildOffset;
                spotFound = true;
            }
        }
    }

    protected IEnumerator GoToBuildingSpot()
    {
        currentState = BuilderState.GoingToBuild;
        // The state is already GoingToBuild, so until the companion is within half a unit to the
        // right of the spot, it is moved by GetForceX's follow force.
        while (buildingSpot.x - transform.position.x + 0.5 < 0)
        {
            yield return null;
        }
        float speed = 20.0f;
        var dist = (transform.position - buildingSpot).magnitude;
        var start = transform.position;
        // Turns 20 units per second into a fraction of the path per second. For example, a spot 5
        // units away gives add = 4, so the straight move takes a quarter second. The 1e-3 floor
        // avoids dividing by zero when the companion is already on the spot.
        var add = speed / Mathf.Max(dist, 1e-3f);
        float t = 0;
        bool pulling = true;
        while (pulling)
        {
            t += add * Time.deltaTime;
            if (t >= 1)
            {
                t = 1;
                pulling = false;
            }
            transform.position = start * (1 - t) + buildingSpot * t;
            yield return null;
        }
    }

    protected IEnumerator Build()
    {
        currentState = BuilderState.Building;
        SpawnObject();
        PlayAnimation(attackAnimation.name, false, 0.3f, 1.0f, 0.0f, 1.0f);
        buildParticles.Play();
        // Walking resumes and the state returns to Idle only after the attack animation has
        // finished.
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(AnimationTarget, attackAnimation.name, 0.3f));

        PlayAnimation(walkAnimation.name, true, 0.3f, 1.0f, 0.0f, 1.0f);
        buildParticles.Stop();
        currentState = BuilderState.Idle;
    }

    protected virtual void SpawnObject()
    {
        UtilityFunctions.OptionalPlayAudio(buildCannonAudio, false, 1.0f);
    }

    protected override void RelocateCompanionToHero()
    {
        base.RelocateCompanionToHero();
        // Goes back to normal following forces after a relocation.
        currentState = BuilderState.Idle;
    }

    /// <summary>
    /// While going to build, the companion follows the spot's x, using the player's current move
    /// speed as the top speed. While building, the horizontal force is zero.
    /// </summary>
    protected override float GetForceX()
    {
        switch (currentState)
        {
            case BuilderState.Idle:
                return base.GetForceX();
            case BuilderState.GoingToBuild:
                float dist = buildingSpot.x - transform.position.x;
                float maxSpeed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds;
                return UtilityFunctions.CalculateSmoothFollowForce(maxSpeed, dist, maxSpeedMultiplier, distanceToUseMaxSpeedMultiplier);
            case BuilderState.Building:
                return 0f;
        }

        return 0.0f;
    }

    /// <summary>
    /// Only Building cancels the vertical force, and every other state uses the base force.
    /// </summary>
    protected override float GetForceY()
    {
        switch (currentState)
        {
            case BuilderState.Building:
                return 0f;
            default:
                break;
        }
        return base.GetForceY();
    }
}
