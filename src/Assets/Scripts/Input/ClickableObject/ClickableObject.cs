using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base class for all clickable objects
/// </summary>
public abstract class ClickableObject : AbstractInputReceiver
{
    /// <summary>
    /// Renderer which with which the ray will intersect to register a click.
    /// If set to null, it gets set to the first renderer down the object hierarchy.
    /// </summary>
    public MeshRenderer renderer = null;

    public GeneralInput inputHandler;

    protected List<GeneralInput> optionalInputHandlers = null;

    public Vector3 boundsModifier = new Vector3(0, 0, 0);
    public Vector3 centerModifier = new Vector3(0, 0, 0);
    private Bounds bounds;

    public bool careAboutRenderer = true;

    public bool disableGenericSound;

    private static AudioClip genericAudio;

    private void OnEnable()
    {
        if (genericAudio == null)
        {
            genericAudio = Resources.Load("Audio/misc/button_generic") as AudioClip;
        }
        if (!disableGenericSound)
        {
            if (GetComponent<AudioSource>() == null)
            {
                gameObject.AddComponent<AudioSource>();
            }
        }

        if (renderer == null)
        {
            renderer = GetComponentInChildren<MeshRenderer>();
        }

        bounds = renderer.bounds;
        bounds.size += boundsModifier;

        Depth = bounds.center.z;

        if (inputHandler != null)
        {
            inputHandler.RegisterIInputReceiver(this);
        }

        RegisterOptionalHandlers();
    }

    private void OnDisable()
    {
        if (inputHandler != null)
        {
            inputHandler.UnregisterIInputReceiver(this);
        }
        UnregisterOptionalHandlers();
    }

    protected void RegisterOptionalHandlers()
    {
        if (inputHandler == null)
        {
            List<GeneralInput> handlers = Utility.GetComponentsInParents<GeneralInput>(transform);

            foreach (GeneralInput h in handlers)
            {
                if (h.clickableMask.value == -1 || ((1 << gameObject.layer) & h.clickableMask.value) != 0)
                {
                    h.RegisterIInputReceiver(this);
                }
            }
        }
        else
        {
            optionalInputHandlers = new List<GeneralInput>(inputHandler.GetComponents<GeneralInput>());
            foreach (GeneralInput ih in optionalInputHandlers)
            {
                ih.RegisterIInputReceiver(this);
            }
        }
    }

    protected void UnregisterOptionalHandlers()
    {
        if (inputHandler == null)
        {
            List<GeneralInput> handlers = Utility.GetComponentsInParents<GeneralInput>(transform);

            foreach (GeneralInput h in handlers)
            {
                h.UnregisterIInputReceiver(this);
            }
        }
        else if (optionalInputHandlers != null)
        {
            foreach (GeneralInput ih in optionalInputHandlers)
            {
                ih.UnregisterIInputReceiver(this);
            }
        }
    }

    /// <summary>
    /// Hit test for clickable object, checks if passed ray hits bounding box of the clickable object
    /// </summary>
    /// <param name="ray">Ray to test</param>
    /// <returns>True if ray hits this object.</returns>
    public override bool HitTest(Ray ray)
    {
        // Hit detection
        if (!enabled || (careAboutRenderer && !renderer.enabled))
        {
            return false;
        }

        bounds = renderer.bounds;
        bounds.size += boundsModifier;
        bounds.center += centerModifier;
        Depth = bounds.center.z;
        return bounds.IntersectRay(ray);
    }

    /// <summary>
    /// When click activates play generic click sound
    /// </summary>
    /// <param name="hit"></param>
    /// <param name="position"></param>
    /// <param name="ray"></param>
    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        if (hit && GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().PlayOneShot(genericAudio);
        }
    }

    /// <summary>
    /// The mouse wheel was scrolled. 
    /// </summary>
    /// <param name="ray"></param>
    /// <param name="position"></param>
    /// <param name="delta"></param>
    public override void OnMouseWheel(Ray ray, Vector2 position, float delta) { }

}
