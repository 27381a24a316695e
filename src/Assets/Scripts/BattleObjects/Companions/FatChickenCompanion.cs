/*
 * Runs a companion that periodically rises above the player target, falls, and crushes enemies
 * where it lands. CheckActivationTime counts down initializationTime, then primaryAttribute
 * between flights, and runs DoFlightSequence each time the countdown ends. The doingFlightSequence
 * flag shared by these methods pauses the countdown and makes MoveCharacter ignore normal movement
 * during the flight. Fall lowers the character until it is grounded, then runs Impact unless it
 * dropped below minHeight. Cleanup puts the character back into jumping and restarts running.
 */
using UnityEngine;
using System.Collections;


public class FatChickenCompanion : RunningCompanion
{
    public float riseUpHeight = 5f;
    public float riseUpOffsetHorizontal = -5f;
    public float riseUpTime = 3f;
    public float fallSpeed = 100f;
    public float damageRadius = 30f;
    public Vector3 damageOffset = Vector3.zero;
    public AnimationClip fallAnimation;
    public AnimationClip impactAnimation;
    public AudioClip chickenLandAudio;
    public float shakeTime;
    public Vector3 spatialShakeForces = Vector3.zero;
    public Vector3 spatialShakeSpeeds = Vector3.one;
    public Vector2 angularShakeForce = Vector2.zero;
    public ParticleSystem[] landParticles;
    public float initializationTime = 2f;
    
    protected bool doingFlightSequence;
    
    public override void StartRunning()
    {
        base.StartRunning();
        doingFlightSequence = false;
        StartCoroutine(CheckActivationTime());
    }
    
    protected IEnumerator CheckActivationTime()
    {
        float currentTime = initializationTime;
        while(true)
        {
            while(currentTime > 0f)
            {
                if(doingFlightSequence == false)
                {
                    currentTime -= Time.deltaTime;
                }
                yield return null;
            }
            yield return StartCoroutine(DoFlightSequence());
            // The first delay is initializationTime, and every later gap between flights is
            // primaryAttribute.
            currentTime = primaryAttribute;
        }
    }
    
    protected IEnumerator DoFlightSequence()
    {
        PlayAnimation(walkAnimation.name, true, 0f);
        charControllerHitGroundLastMove = false;
        doingFlightSequence = true;
        yield return StartCoroutine(RiseUp());
        yield return StartCoroutine(Fall());
        doingFlightSequence = false;
    }
    protected IEnumerator RiseUp()
    {
        // The offset is the player target's y minus riseUpHeight. For example, a target y of 8
        // with a riseUpHeight of 5 gives an upward offset of 3, combined with
        // riseUpOffsetHorizontal along x.
        float heightOffset = IngameController.Instance.playerTarget.targetTransform.position.y - riseUpHeight;
        yield return StartCoroutine(UtilityFunctions.MoveToPositionIgnoringZ(transform, transform.position, IngameController.Instance.playerTarget.targetTransform, 1f / riseUpTime, heightOffset * Vector3.up + riseUpOffsetHorizontal * Vector3.right));
    }
    protected IEnumerator Fall()
    {
        PlayAnimation(fallAnimation.name, true, 0f);
        bool impactAfterFalling = true;
        int minFallCycles = 3;
        
        // hit ground last move should be false here
        IsGrounded = false;
        
        do
        {
            charController.Move(Vector3.down * fallSpeed * Time.deltaTime);
            // Dropping to or below minHeight ends the fall without an impact, so no damage or
            // shake is applied.
            if(transform.position.y <= minHeight)
            {
                impactAfterFalling = false;
                break;
            }
            yield return null;
            // The counter drops once per frame after the move, so the loop lasts at least three
            // frames even if the character is grounded sooner.
            minFallCycles--;
        }
        while(IsGrounded == false || minFallCycles > 0);
        if(impactAfterFalling == true)
        {
            yield return StartCoroutine(Impact());
        }
        Cleanup();
    }
    protected IEnumerator Impact()
    {
        UtilityFunctions.OptionalPlayParticles(landParticles);
        UtilityFunctions.OptionalPlayAudio(chickenLandAudio, false, 1f);
        IngameController.Instance.mainCameraController.shakeController.Shake(spatialShakeForces, angularShakeForce.x, shakeTime, spatialShakeSpeeds, angularShakeForce.y);
        PlayAnimation(impactAnimation.name, false, 0f);
        UtilityFunctions.DestroyEnemiesAroundArea(this, transform.position + damageOffset, damageRadius);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(AnimationTarget, impactAnimation.name, 0.3f));
        Cleanup();
        yield break;
    }
    protected void Cleanup()
    {
        CurrentState = CharacterState.Jumping;
        StartCoroutine(Run());
    }
    
    protected override void MoveCharacter(Vector3 move)
    {
        // Normal movement is suppressed during the flight so it does not fight the scripted rise
        // and fall.
        if(doingFlightSequence)
        {
            return;
        }
        base.MoveCharacter(move);
    }
    
    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + damageOffset, damageRadius);
    }
}
