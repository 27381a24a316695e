using UnityEngine;

/// <summary>
/// Moves a camera in its own view plane by the drag of a finger: dragging right moves the
/// camera left, so the world follows the finger.
/// </summary>
public class BasicCameraMover : MonoBehaviour
{
    public Camera cameraToMove;

    // World units moved per screen pixel dragged
    public float moveSpeed = 0.05f;

    protected Vector3 rightAxis = Vector3.right;
    protected Vector3 upAxis = Vector3.up;

    public bool IsMoving { get; protected set; }

    protected virtual void Start()
    {
        if (cameraToMove != null)
        {
            SetCamera(cameraToMove);
        }
    }

    public virtual void SetCamera(Camera camera)
    {
        cameraToMove = camera;
        rightAxis = camera.transform.rotation * Vector3.right;
        upAxis = camera.transform.rotation * Vector3.up;
    }

    /// <summary>
    /// Moves the camera by a screen space drag, returns the move in the camera plane.
    /// </summary>
    public virtual Vector2 MoveCameraBasedOnInputDelta(Vector2 delta)
    {
        Vector2 move = -delta * moveSpeed;
        IsMoving = true;

        if (cameraToMove != null)
        {
            cameraToMove.transform.position += rightAxis * move.x + upAxis * move.y;
        }
        return move;
    }

    public virtual void MovingStopped()
    {
        IsMoving = false;
    }
}
