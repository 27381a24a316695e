/*
 * Launches the player from a cannon trigger. On contact it plays optional audio, particles and
 * animation, pulls the player into the barrel, then flies them in arcs with a temporary run-speed
 * boost and gap filling until they hit ground or drop below trampolineHeight. During the shot the
 * player is reserved for carrying, carried, unmounted and invincible, and afterwards these are
 * undone in reverse. WakeUp must be called to start a pooling check, and DestroyCannon returns the
 * cannon to the object pool at most once per wake.
 */
using UnityEngine;
using System.Collections;


public class Cannon : MonoBehaviour
{
    public ParticleSystem shootParticles;
    public Animation shootAnimationTarget;
    public AnimationClip shootAnimationClip;
    public AudioClip shootAudio;
    public AnimationClip glideAnimation;
    public float shakeTime;
    /// <summary>
    /// Passed to the camera shake controller only when shakeTime is above zero; angularShakeForce.x
    /// is the angular force and angularShakeForce.y goes in as the last argument.
    /// </summary>
    public Vector3 spatialShakeForces = Vector3.zero;
    public Vector3 spatialShakeSpeeds = Vector3.one;
    public Vector2 angularShakeForce = Vector2.zero;
    /// <summary>
    /// Added on top of the scaled run speed, so with run speed 10, speedMultiplier 2 and this at 1,
    /// the boost is 21.
    /// </summary>
    public float constantSpeedAddition;
    public float killDistance = 30f;
    /// <summary>
    /// Falling below this height ends the flight and makes the player jump right after landing.
    /// </summary>
    public float trampolineHeight = -2f;
    public float speedMultiplier = 2f;
    public float rubberBandStrength = 2f;
    public float rubberBandLength = 3f;
    /// <summary>
    /// Rate per second at which each arc's eased parameter grows; at 1.5 a rise takes about 0.67 s.
    /// </summary>
    public float speedY = 1.5f;    
    public float landingDistance = 2f;
    public float shootingHeight = 15f;
    
    protected bool cannonAlive;
    protected bool cannonActivated;
    
    /// <summary>
    /// Rewritten on every falling frame, so it ends up true only when the flight ended below
    /// trampolineHeight.
    /// </summary>
    protected bool playerFellTooLow;
    
    public void WakeUp()
    {
        cannonAlive = true;
        StartCoroutine(CheckForDestruction());
    }
    
    private void OnTriggerEnter(Collider coll)
    {
        // Once a shot has begun, further trigger contacts are ignored.
        if(cannonActivated == true)
        {
            return;
        }
        PlayerCharacter player = coll.GetComponent<PlayerCharacter>();
        if(player == null)
        {
            return;
        }
        ShootPlayer(player);
    }
    
    protected void ShootPlayer(PlayerCharacter player)
    {
        UtilityFunctions.OptionalPlayAudio(shootAudio, false, 1f);
        if(shootParticles != null)
        {
            shootParticles.Play(true);
        }
        if(shootAnimationTarget != null && shootAnimationClip != null)
        {
            shootAnimationTarget.Play(shootAnimationClip.name);
        }
        StartCoroutine(ShootSequence(player));
    }
    
    protected void DestroyCannon()
    {
        if(cannonAlive == false)
        {
            return;
        }
        // This stops the pooling check, and when called from ShootSequence it also ends that
        // sequence, which is why it is the sequence's last step.
        StopAllCoroutines();
        Cannon self = this;
        ObjectPool.Return(ref self);
        // Cleared after returning to the pool so a repeated call does nothing until WakeUp runs
        // again.
        cannonAlive = false;
    }
    
    protected IEnumerator CheckForDestruction()
    {
        // The player is read once, and if it is null at a check the loop ends for good.
        BoostablePlayerCharacter player = IngameController.Instance.Player;
        while(true)
        {
            yield return new WaitForSeconds(2f);
            if(player == null)
            {
                yield break;
            }
            // Negative when the player is left of the cannon: with the cannon at x 100,
            // killDistance 30 and the player at 65, rel is -35 and an unused cannon is pooled.
            float rel = player.transform.position.x - transform.position.x;
            if(rel < -killDistance && cannonActivated == false)
            {
                DestroyCannon();
            }
        }
    }
    
    protected IEnumerator ShootSequence(PlayerCharacter player)
    {
        // A player already carried or not alive is left untouched, and cannonActivated stays false
        // so a later contact can retry.
        if(player.IsPlayerCharacterReservedForCarrying || player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
        {
            yield break;
        }
        cannonActivated = true;
        PlayerTarget playerTarget = IngameController.Instance.playerTarget;
        player.IsPlayerCharacterReservedForCarrying = true;
        player.MakeCharacterCarried(true);
        player.ForceUnmount();
        player.Invincible = true;

        yield return StartCoroutine(PullPlayerToCannon(player));

        if (shakeTime > 0f)
        {
            IngameController.Instance.mainCameraController.shakeController.Shake(spatialShakeForces, angularShakeForce.x, shakeTime, spatialShakeSpeeds, angularShakeForce.y);
        }
        player.PlayAnimation(glideAnimation.name, true, 0.1f);
        // Snapshot of the boost, so the same amount is subtracted after the flight even if run
        // speed has changed meanwhile.
        float speedAddition = playerTarget.CurrentRunSpeedInSeconds * speedMultiplier + constantSpeedAddition;
        playerTarget.AddTemporarySpeedModifier(speedAddition);
        IngameController.Instance.gapFillController.ActivateFillGaps();
        yield return StartCoroutine(FlightSequence(player, playerTarget));
        player.MakeCharacterCarried(false);
        player.IsPlayerCharacterReservedForCarrying = false;
        player.Invincible = false;
        
        playerTarget.AddTemporarySpeedModifier(-speedAddition);
        IngameController.Instance.gapFillController.DeactivateFillGaps();
        UtilityFunctions.DestroyEnemiesAroundArea(player, player.transform.position, player.defaultEnemyClearRadius);
        // Run on the player so these coroutines survive this cannon's StopAllCoroutines and
        // pooling.
        player.StartCoroutine(player.Land());
        if(playerFellTooLow == true)
        {
            player.StartCoroutine(player.Jump());
        }
        DestroyCannon();
    }
    
    protected IEnumerator FlightSequence(PlayerCharacter player, PlayerTarget playerTarget)
    {
        bool isFlying = true;
        
        while(isFlying == true)
        {
            // Each pass of the outer loop is one rise and fall; if the fall ends below the
            // player's killHeight without landing, a new rise starts from there.
            bool rising = true;
            float t = 0f;
            float addition = speedY;
            float startingHeight = player.transform.position.y;
            while(rising == true)
            {
                Vector3 playerPos = player.transform.position;
                t += addition * Time.deltaTime;
                
                if(t >= 1f)
                {
                    t = 1f;
                    rising = false;
                }
                // Eases up to shootingHeight above the arc start, so with height 15 the player
                // ends 15 units higher.
                playerPos.y = startingHeight + UtilityFunctions.TweenQuadraticOut(t) * shootingHeight;
                // Pulls the player's x toward the target position with a rubber band.
                playerPos.x -= UtilityFunctions.CalculateSmoothFollowForce(playerTarget.CurrentActualMoveSpeedInSeconds, playerPos.x - playerTarget.GetTargetPosition().x, rubberBandStrength, rubberBandLength) * Time.deltaTime;
                player.transform.position = playerPos;
                yield return null;
            }
            bool grounded = false;
            bool smoothCurve = true;
            startingHeight = player.transform.position.y;
            t = 0f;
            // Descent speed after the eased fall finishes, e.g. 1.5 × 15 gives 22.5 units per
            // second.
            float linearSpeed = (speedY * shootingHeight);
            while (grounded == false && player.transform.position.y > player.killHeight)
            {
                Vector3 playerPos = player.transform.position;
                if(smoothCurve)
                {
                    t += addition * Time.deltaTime;
                    if (t >= 1f)
                    {
                        t = 1f;
                        smoothCurve = false;
                    }
                    playerPos.y = startingHeight - UtilityFunctions.TweenQuadraticIn(t) * shootingHeight;
                }
                else
                {
                    playerPos.y -= linearSpeed * Time.deltaTime;
                }
                
                playerPos.x -= UtilityFunctions.CalculateSmoothFollowForce(playerTarget.CurrentActualMoveSpeedInSeconds, playerPos.x - playerTarget.GetTargetPosition().x, rubberBandStrength, rubberBandLength) * Time.deltaTime;

                Vector3 currentFeetPosition = player.transform.position + player.GetCharacterColliderRelativeCenter();
                float controllerRadius = player.GetCharacterColliderRadius();
                RaycastHit info;
                // Casts from the collider centre straight down, at least 15 units, against the
                // ground layer only.
                if (Physics.SphereCast(currentFeetPosition, controllerRadius, Vector3.down, out info, Mathf.Max(15f, linearSpeed * Time.deltaTime), 1 << LayerMask.NameToLayer("GroundLayer")))
                {
                    // Lands when the ground is closer than landingDistance or this frame's drop,
                    // and the planned position is not applied that frame.
                    if (info.distance < Mathf.Max(landingDistance, Mathf.Abs(player.transform.position.y - playerPos.y)))
                    {
                        grounded = true;
                        // Landed!
                        isFlying = false;
                        break;
                    }
                }
                player.transform.position = playerPos;
                // Checked after moving, so the player is left below trampolineHeight when the
                // flight ends this way.
                if (playerPos.y < trampolineHeight)
                {
                    isFlying = false;
                    grounded = true;
                    playerFellTooLow = true;
                    break;
                }
                playerFellTooLow = false;
                yield return null;
            }
        }
    }
    
    protected IEnumerator PullPlayerToCannon(PlayerCharacter player)
    {
        
        // At 8 per second the pull finishes in about an eighth of a second.
        const float speed = 8f;
        Transform pullTransform = player.PlayerRootTransform;
        Vector2 start = new Vector2(pullTransform.position.x, pullTransform.position.y);
        Vector2 to = new Vector2(transform.position.x, transform.position.y);
        float t = 0f;
        Vector3 originalScale = pullTransform.localScale;
        bool pulling = true;
        while(pulling == true)
        {
            t += speed * Time.deltaTime;
            if(t >= 1f)
            {
                t = 1f;
                pulling = false;
            }
            Vector2 pos = start * (1f - t) + to * t;
            // The player root shrinks to zero while moving into the barrel.
            pullTransform.localScale = originalScale * (1f - t) + Vector3.zero * t;
            pullTransform.position = new Vector3(pos.x, pos.y, player.transform.position.z);
            yield return null;
        }
        // The original scale comes back once the pull ends, before the flight begins.
        pullTransform.localScale = originalScale;
    }
}
