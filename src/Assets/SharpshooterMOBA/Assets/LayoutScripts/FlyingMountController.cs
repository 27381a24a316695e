/*
 * MountPlayer hands the character to BasicMountFunctionality and starts the Fly coroutine. Fly
 * moves only the height on its own: x follows the player target, and y is driven by a vertical
 * speed in force.y under gravity, clamped between minHeight and maxHeight. Jump, AddForce,
 * SetForce and Bounce change force from outside while Fly runs. Fly ends when the flight time runs
 * out or the character is no longer alive, and then unmounts with resume; an outside UnmountPlayer
 * stops Fly early.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A mount that flies with the hero on its back for a while: it keeps pace with the player
/// target, a jump makes it flap upwards, holding the jump makes it glide, and when its flight
/// time is over it drops the hero off. Mounting and the hero's visuals are handled by the
/// BasicMountFunctionality on the same object.
/// </summary>
public class FlyingMountController : MonoBehaviour, Mount
{
    public float flapForce = 15f;
    public float gravity = 30f;
    /// <summary>
    /// While holding and falling, gravity is scaled by this: 30 times 0.3 gives 9.
    /// </summary>
    public float glideGravityRatio = 0.3f;
    public float minHeight = 0f;
    public float maxHeight = 15f;
    /// <summary>
    /// Seconds of game time, counted with Time.deltaTime.
    /// </summary>
    public float flightTime = 10f;

    protected BasicMountFunctionality functionality;
    protected Vector3 force;
    protected bool holding;

    public bool IsCarrying
    {
        get { return functionality != null && functionality.IsCarrying; }
    }

    public int JumpsAvailable { get; set; }

    protected virtual void Awake()
    {
        functionality = GetComponent<BasicMountFunctionality>();
        if (functionality != null)
        {
            functionality.Initialize();
        }
    }

    public void MountPlayer(PlayerCharacter character)
    {
        // A mount that is already carrying someone ignores a second rider.
        if (functionality == null || IsCarrying)
        {
            return;
        }

        functionality.MountPlayer(character);
        character.Mount = this;
        // Clears the speed and the glide flag so nothing from the previous flight carries over.
        force = Vector3.zero;
        holding = false;
        StartCoroutine(Fly(character));
    }

    public void UnmountPlayer(bool shouldResume)
    {
        PlayerCharacter character = functionality != null ? functionality.MountedCharacter : null;
        if (character == null)
        {
            return;
        }

        // Ends Fly when the unmount comes from outside before the flight time is over.
        StopAllCoroutines();
        character.Mount = null;
        functionality.UnMountPlayer();

        if (shouldResume)
        {
            character.ResetAnimationState();
        }
    }

    protected IEnumerator Fly(PlayerCharacter character)
    {
        float timeLeft = flightTime;

        // The flight also stops once the character turns Zombie or Dead.
        while (timeLeft > 0f && character.VitalityStatus == VitalityStatus.Alive)
        {
            float dt = Time.deltaTime;
            timeLeft -= dt;

            Vector3 position = transform.position;
            position.x = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.GetTargetPosition().x;
            // The position moves with the old speed before gravity changes it: at 15 up and a step
            // of 0.02 s, y rises 0.3 and the speed drops to 15 - 30 × 0.02 = 14.4.
            position.y += force.y * dt;
            force.y -= GetGravity() * dt;

            // At the floor, only downward speed is removed, so a flap can still lift off; the
            // ceiling removes only upward speed.
            if (position.y <= minHeight)
            {
                position.y = minHeight;
                force.y = Mathf.Max(force.y, 0f);
            }
            else if (position.y >= maxHeight)
            {
                position.y = maxHeight;
                force.y = Mathf.Min(force.y, 0f);
            }

            transform.position = position;
            yield return null;
        }

        UnmountPlayer(true);
    }

    public void Jump()
    {
        // A flap replaces the vertical speed rather than adding to it, so falling fast doesn't
        // weaken it.
        force.y = flapForce;
        if (functionality != null && functionality.MountedCharacter != null)
        {
            ResetAnimationState();
        }
    }

    public void HoldingActionToggled(bool val)
    {
        holding = val;
    }

    public void AddForce(Vector3 addedForce, ForceMode mode)
    {
        // The force mode is ignored; the vector is added to the speed as given.
        force += addedForce;
    }

    public void SetForce(Vector3 newForce)
    {
        force = newForce;
    }

    public void Bounce(Vector3 bounceForce)
    {
        // Same as SetForce: the bounce replaces the whole speed.
        force = bounceForce;
    }

    public Vector3 GetForce()
    {
        return force;
    }

    public bool IsGrounded()
    {
        return transform.position.y <= minHeight;
    }

    // The mount flies above the platforms, so no wall stops it
    public bool IsTouchingWall()
    {
        return false;
    }

    public bool IsTouchingRoof()
    {
        return transform.position.y >= maxHeight;
    }

    public float GetGravity()
    {
        // Gliding only slows a fall; while rising, the full gravity applies.
        return holding && force.y < 0f ? gravity * glideGravityRatio : gravity;
    }

    public void ResetAnimationState()
    {
        if (functionality != null)
        {
            functionality.ResetAnimationState();
        }
    }

    public GameObject GetRootNode()
    {
        return gameObject;
    }
}
