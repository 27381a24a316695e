/*
 * Places an object at a screen-relative spot of a camera's view, such as a corner or an edge
 * centre, plus an offset. Start resolves the renderer and camera (explicit, then a parent camera,
 * then the main camera), records whether the camera's yaw exceeds 90 degrees, and calls Reposition
 * once. Reposition turns the chosen viewport point into a world point at the object's depth and
 * adds a shift that puts the chosen anchor of the renderer's bounds there. RepositionObject then
 * writes only the enabled axes.
 */
using UnityEngine;

public class ObjectPositioner : MonoBehaviour
{

    /// <summary>
    /// These fields pick the point of the screen to align to. The anchors below pick which point of
    /// the renderer's bounds goes there.
    /// </summary>
    public HorizontalAlignment horizontalAlignment;
    public VerticalAlignment verticalAlignment;
    public Vector3 offset;

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public HorizontalAlignment horizontalAnchor = HorizontalAlignment.Center;

    public VerticalAlignment verticalAnchor = VerticalAlignment.Center;

    public bool alignHorizontal = true;
    
    public bool alignVertical = true;

    private Vector3 actualOffset;

    public Camera camera;
    private Vector3 target;
    private Vector3 rendererOffset;
    private bool flipped;
    public Renderer renderer;
    public bool ignoreRenderer;

    void Start()
    {
        if (renderer == null && !ignoreRenderer)
        {
            renderer = GetComponentInChildren<MeshRenderer>();
        }

        if (camera == null)
        {
            camera = Utility.GetComponentInParents<Camera>(transform);
        }

        if (camera == null)
        {
            camera = Camera.main;
        }

        flipped = camera.transform.rotation.eulerAngles.y > 90f;
        Reposition();
    }

    public void Reposition()
    {
        rendererOffset = Vector3.zero;

        if (renderer != null)
        {
            // Starts from the gap between this transform and the renderer's, so the renderer
            // rather than the pivot lands on the target.
            rendererOffset.x += transform.position.x - renderer.transform.position.x;
            rendererOffset.y += transform.position.y - renderer.transform.position.y;

            switch (verticalAnchor)
            {
                case VerticalAlignment.Center:
                    break;
                case VerticalAlignment.Top:
                    // A Top anchor lowers the object by half the bounds height so the top edge
                    // sits on the target. A Bottom anchor raises it.
                    rendererOffset.y -= renderer.bounds.extents.y;
                    break;
                case VerticalAlignment.Bottom:
                    rendererOffset.y += renderer.bounds.extents.y;
                    break;
            }

            switch (horizontalAnchor)
            {
                case HorizontalAlignment.Center:
                    break;
                case HorizontalAlignment.Right:
                    // The sign flips with the camera so the shift keeps pointing toward the named
                    // side of the screen.
                    rendererOffset.x -= renderer.bounds.extents.x * (flipped ? -1 : 1);
                    break;
                case HorizontalAlignment.Left:
                    rendererOffset.x += renderer.bounds.extents.x * (flipped ? -1 : 1);
                    break;
            }
        }

        // The depth from camera to object becomes the viewport distance, so the world point lies
        // in the object's plane. The absolute value keeps it positive on either side.
        float z = Mathf.Abs(camera.transform.position.z - transform.position.z);

        //grab the alignment position in world space
        target = Vector3.zero;
        // Viewport coordinates run from 0 to 1 starting at the bottom-left. For example, Right
        // with Top gives (1, 1), the top-right corner.
        target.x = horizontalAlignment == HorizontalAlignment.Left ? 0 : horizontalAlignment == HorizontalAlignment.Center ? 0.5f : 1;
        target.y = verticalAlignment == VerticalAlignment.Bottom ? 0 : verticalAlignment == VerticalAlignment.Center ? 0.5f : 1;
        target.z = z;
        target = camera.ViewportToWorldPoint(target);

        // Copied so the serialized offset stays unchanged when x is mirrored for a flipped camera.
        actualOffset = offset;
        if (flipped) {
            actualOffset.x *= -1f;
        }
        RepositionObject(target, rendererOffset, actualOffset);
    }
   
    /// <summary>
    /// Each aligned axis becomes the sum of target, renderer shift and offset. A disabled axis
    /// keeps its current position, and z is never changed.
    /// </summary>
    protected void RepositionObject(Vector3 toffs, Vector3 roffs, Vector3 aoffs)
    {
        Vector3 pos = transform.position;

        if (alignHorizontal)
        {
            pos.x = toffs.x + roffs.x + aoffs.x;
        }

        if (alignVertical)
        {
            pos.y = toffs.y + roffs.y + aoffs.y;
        }

        transform.position = pos;
    }
}
