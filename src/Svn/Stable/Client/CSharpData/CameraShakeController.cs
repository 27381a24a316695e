/*
 * Shakes the camera by layering offsets on the rest pose captured in Awake. Shake queues an
 * enumerator, either the built-in fading sequence or a caller's own. Once per frame, Update
 * advances each queued enumerator, adds their positions and multiplies their rotations onto the
 * rest pose, and drops any that have finished.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CameraShakeController : MonoBehaviour
{
    /// <summary>
    /// One frame of one effect: position is added to the rest position, and quat is multiplied onto
    /// the rest rotation.
    /// </summary>
    public class CameraEffectTransform
    {
        public Vector3 position;
        public Quaternion quat;
    }


    // store the default camera orientation
    protected Vector3 originalPosition = new Vector3();
    protected Quaternion originalOrientation = new Quaternion();
    protected readonly List<IEnumerator<CameraEffectTransform>> cameraEffects = new List<IEnumerator<CameraEffectTransform>>();

    void Awake ()
    {
        originalOrientation = this.transform.localRotation;
        originalPosition = this.transform.localPosition;
    }

    IEnumerator<CameraEffectTransform> DefaultShakeSequence (Vector3 forces, float angularShake, float time, Vector3 posSpeed, float angularSpeed)
    {
        Vector3 stateForces = Vector3.zero;
        float stateAngular = 0;

        bool shakeAngular = angularShake > 0;
        bool shakeForces = forces != Vector3.zero;
        CameraEffectTransform currentEffectTransform = new CameraEffectTransform { position = Vector3.zero, quat = Quaternion.identity };
        bool shaking = true;

        float maxTime = time;

        while (shaking) {
            time -= Time.deltaTime;
            if (time <= 0) {
                time = 0;
                shaking = false;
            }

            // coeff = time / maxTime fades the amplitude linearly: with time 0.5 and a 0.1 s
            // frame, coeff is 0.8. Time is clamped to 0 on the last pass, so the final offset has
            // zero amplitude.
            float coeff = time / maxTime;

            if (shakeForces) {
                stateForces += posSpeed * Time.deltaTime;
                var currentForces = Vector3.Scale(UtilityFunctions.Mirror(stateForces, Vector3.one), forces) * coeff;
                currentEffectTransform.position = Vector3.zero + currentForces;
            }

            if (shakeAngular) {
                stateAngular += angularSpeed * Time.deltaTime;
                var currentAngle = UtilityFunctions.Mirror(stateAngular, 1) * angularShake * coeff;
                // The angle is in degrees around the z axis, and the same CameraEffectTransform
                // object is updated and yielded every frame.
                currentEffectTransform.quat = Quaternion.AngleAxis(currentAngle, Vector3.forward);
            }

            yield return currentEffectTransform;
        }
    }

    void Update ()
    {
        if (cameraEffects.Count == 0) {
            return;
        }

        var localPositions = originalPosition;
        var localRotations = originalOrientation;

        for (int i = 0; i < cameraEffects.Count; i++) {
            IEnumerator <CameraEffectTransform> effect = cameraEffects[i];

            // Stepping i back after RemoveAt keeps the next effect from being skipped. If every
            // effect ends this frame, the rest pose is still written below.
            if (!effect.MoveNext ()) {
                cameraEffects.RemoveAt(i);
                i--;
            } else {
                CameraEffectTransform transform = effect.Current;
                localPositions += transform.position;
                localRotations *= transform.quat;
            }
        }


        this.transform.localPosition = localPositions;
        this.transform.localRotation = localRotations;
    }

    public void Shake (Vector3 forces, float angularShake, float time, Vector3 shakeSpeed, float angularSpeed)
    {
        cameraEffects.Add (DefaultShakeSequence (forces, angularShake, time, shakeSpeed, angularSpeed));
    }
    
    /// <summary>
    /// Each value the custom sequence yields must be non-null, because Update reads its position
    /// and quat.
    /// </summary>
    public void Shake (IEnumerator<CameraEffectTransform> customShakeSequence)
    {
    	cameraEffects.Add(customShakeSequence);
    }

}
