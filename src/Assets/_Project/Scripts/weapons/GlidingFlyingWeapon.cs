using UnityEngine;
using System.Collections;

/// <summary>
/// Gliding projectil.
/// </summary>
public class GlidingFlyingWeapon : FlyingWeapon
{
    const float ContactPointAngleThreshold = 30f;

    public AnimationClip glideAnimation;
    public AudioClip     glideAudio;
    public float         glideForce = -30;

    bool isGliding;
    bool wallHit;

    public override void WakeUp()
    {
        base.WakeUp();

        StartCoroutine(Glide());
    }
    void OnEnable()
    {
        if (GetComponent<Animation>() != null && glideAnimation != null)
            GetComponent<Animation>().Stop(glideAnimation.name);
    }
    void OnCollisionEnter(Collision collision)
    {
        CollidedWithGround();
        // Glide only while moving
        if (isGliding)
        {
            foreach (var point in collision.contacts)
            {
                // Check angle so that it's a wall.
                Vector3 pointToProjectile = transform.position - point.point;
                // Adjust value so that it goes from 0 to and further once passing 90
                float v = Vector3.Angle(pointToProjectile, Vector3.left);
                if (v > 90f)
                {
                    v = 90f - (v - 90f);
                }

                if (v < ContactPointAngleThreshold)
                {
                    wallHit = true;
                    break;
                }
            }
        }
    }

    IEnumerator Glide()
    {
        isGliding = true;
        wallHit = false;
        var animationThere = GetComponent<Animation>();
        if (animationThere != null && glideAnimation != null)
        {
            animationThere.Play(glideAnimation.name);
        }

        UtilityFunctions.OptionalPlayAudio(glideAudio, false);

        while (VitalityStatus == EntityVitalityStatus.Alive && !wallHit)
        {
            Vector3 vel = GetComponent<Rigidbody>().velocity;
            // Have to push to the right to make proper gliding, so this has to be manageable
            if (!wallHit)
            {
                vel.x = glideForce;
                GetComponent<Rigidbody>().velocity = vel;
            }

            yield return new WaitForFixedUpdate();
        }

        isGliding = false;
    }
}
