using UnityEngine;

public class IngameCameraController : MonoBehaviour
{
    public float maxHorizontalShakeRange;
    public float maxVerticalShakeRange;
    public float shakeDuration;

    /// <summary>
    /// Camera that is controlled by this object that it has assigned at start.
    /// </summary>
    public new Camera camera;

    /// <summary>
    /// Override the default shake that functions across x, and y. Might or might not exist.
    /// </summary>
    public CameraShake overrideShake;


    /// <summary>
    /// Whether or not the camera shake shakes not only x and y but z axis as well.
    /// </summary>
    public bool shakes3D;


    #region general camera controller methods

    /// <summary>
    /// Called when the camera effect is played.
    /// </summary>
    public void Shake()
    {
        if (overrideShake != null)
        {
            overrideShake.Shake();
            return;
        }

        CameraEffectsLibrary.ShakeEffect(maxHorizontalShakeRange, maxVerticalShakeRange, Vector3.zero, Vector3.zero, gameObject, shakeDuration, shakes3D);
    }
    #endregion


    }
