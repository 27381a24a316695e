/*
 * Flying companion that grows with each qualifying enemy kill. When kills reach killsToActivate it
 * storms: it scales up, shakes the camera and sweeps past the player target, then shrinks back and
 * resets the count. IsDisarmed is false only during the sweep. Regular movement is suspended and
 * kills go uncounted for the whole storm, including the shrink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tornado : FlyingCompanion
{
    public int killsToActivate = 50;
    public float minScale = 0.5f;
    public float maxScale = 10f;
    public float activateScale = 20f;
    public float moveDistance = 10f;
    public float offsetY = -4f;
    public float tornadoCameraShakeSpeed = 2f;
    public float tornadoCameraShakeStrength = 2f;
    public float scaleToActivationTime = 1f;
    public float scaleFromActivationTime = 2f;
    public AudioClip tornadoStormingAudio;

    protected int currentKills;

    protected bool storming;
    protected bool shaking;

    public override void StartRunning()
    {
        base.StartRunning();
        // Removing before adding keeps repeated StartRunning calls from registering the handler
        // twice.
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += ActiveBattleEntityKilled;
        storming = false;
        // currentKills isn't reset here, so the initial scale reflects any kills already counted.
        UpdateState();

        IsDisarmed = true;
    }

    protected void ActiveBattleEntityKilled(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if (storming || reason != BattleEntity.DamageSourceType.EnemyDefault || player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
        {
            return;
        }
        currentKills++;
        UpdateState();
    }

    protected void UpdateState()
    {
        if (storming)
        {
            return;
        }

        if (currentKills >= killsToActivate)
        {
            // The storming check above means only one storm coroutine runs at a time.
            StartCoroutine(StormSequence());
        }
        else
        {
          UpdateScale();
        }
    }

    protected void UpdateScale()
    {
        float factor = (float)currentKills / (float)killsToActivate;
        // Linear blend from minScale to maxScale. Example: min 0.5, max 10 and 25 of 50 kills give
        // 0.25 + 5 = 5.25.
        float scl = (1 - factor) * minScale + maxScale * factor;
        transform.localScale = new Vector3(scl, scl, scl);
    }
    protected override void HandleMoving(float deltatime)
    {
        if (storming)
        {
            return;
        }
        base.HandleMoving(deltatime);
    }

    protected IEnumerator StormSequence()
    {
        storming = true;
        IsDisarmed = false;
        UtilityFunctions.OptionalPlayAudio(tornadoStormingAudio);
        // A larger primary attribute gives a smaller value passed as the move rate, e.g. 2 gives
        // 0.5.
        float moveSpeed = 1f / primaryAttribute;

        // Not awaited, so growing runs alongside the sweep; the rate is passed as the inverse of
        // the time field.
        StartCoroutine(UtilityFunctions.ScaleTo(transform, transform.localScale, new Vector3(activateScale, activateScale, activateScale), 1f / scaleToActivationTime));
        shaking = true;
        SceneSingletonRequireExisting<IngameController>.Instance.mainCameraController.shakeController.Shake(TornadoCameraShake());



        Transform tt = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.targetTransform;

        // The sweep runs in offsets from the player target's transform. It starts at the current
        // horizontal offset and ends at -moveDistance, both at height offsetY.
        float startOffsetX = transform.position.x - tt.position.x;

        yield return StartCoroutine(UtilityFunctions.MoveFromOffsetToOffsetIgnoringZ(transform, new Vector2(startOffsetX, offsetY), new Vector2(-moveDistance, offsetY), tt, moveSpeed));

        IsDisarmed = true;
        // Clearing shaking ends the shake enumerator's loop on its next step.
        shaking = false;
        yield return StartCoroutine(UtilityFunctions.ScaleTo(transform, transform.localScale, new Vector3(minScale, minScale, minScale), 1f / scaleFromActivationTime));

        storming = false;
        // The reset waits until shrinking finishes, because kills are ignored while storming is
        // still true.
        currentKills = 0;
    }

    /// <summary>
    /// Overridden as empty, so this companion's particle system is left running.
    /// </summary>
    public override void DisableParticleSystem()
    {        
        //do nothing
    }

    IEnumerator<CameraShakeController.CameraEffectTransform> TornadoCameraShake()
    {
        float current = 0;
        CameraShakeController.CameraEffectTransform t = new CameraShakeController.CameraEffectTransform();
        t.position = Vector3.zero;
        while (shaking)
        {
            current += tornadoCameraShakeSpeed * Time.deltaTime;
            // The mirrored progress is scaled by strength and used as a roll angle in degrees
            // about the z axis; the position offset stays zero.
            float angle = UtilityFunctions.Mirror(current, 1f) * tornadoCameraShakeStrength;
            t.quat = Quaternion.AngleAxis(angle, Vector3.forward);
            yield return t;
        }
    }
}
