/*
 * Tiles a hidden template renderer into clones spread around the camera so that a background looks
 * endless. Start checks the settings, hides the template and builds the clones, and CreateClones
 * sizes them from the camera view at maxDistance along x and/or y. Update rebuilds the clones when
 * the camera gets farther away than maxDistance. Each frame it also shifts this object by whole
 * template sizes toward the camera, so the clones keep covering the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopingObject : MonoBehaviour 
{
    public Renderer objectToLoop;
    public Camera camera; 
    public float maxDistance;
    public float distanceStep = 5f;
    
    public bool loopVertical;
    public bool loopHorizontal = true;

    private Bounds objectBounds;

    private readonly List<GameObject> verticalClones = new List<GameObject>();
    private readonly List<GameObject> horizontalClones = new List<GameObject>();
    
    private void Start()
    {
        if (objectToLoop == null)
            throw new System.ApplicationException("objectToLoop not set in LoopingObject");

        // The template is hidden below, so it must be a separate child; hiding this object itself
        // would stop this script from running.
        if (objectToLoop.transform == transform)
            throw new System.ApplicationException("objectToLoop is the same GameObject, to which the LoopingObject script is attached to. Attach LoopingObject script to a parent");

        if(camera == null)
        	camera = Camera.main;

        objectToLoop.gameObject.SetActive(false);

        CreateClones();
    }

    private void CreateClones()
    {
        // These are the corners of the camera view on the plane maxDistance in front of it, and
        // their difference is the area the clones must cover.
        var a = camera.ViewportToWorldPoint(new Vector3(0, 0, maxDistance));
        var b = camera.ViewportToWorldPoint(new Vector3(1, 1, maxDistance));

        var span = b - a;
        objectBounds = objectToLoop.bounds;

        // A zero-size template cannot be tiled, because the steps below divide by its size, so the
        // whole looping object is turned off instead.
        if (objectBounds.size == Vector3.zero)
        {
            gameObject.SetActive(false);
            return;
        }

        if (loopHorizontal)
        {
            CreateClonesToList(span, Vector3.left, horizontalClones);
        }

        if (loopVertical)
        {
            CreateClonesToList(span, Vector3.up, verticalClones);
        }
    }

    private void CreateClonesToList(Vector3 span, Vector3 directionToFill, List<GameObject> clonesList)
    {
        // Example: a view span of 40 and a template width of 10 along the direction give
        // spanInDirection 50 and neededAmount ceil(50/10)+1 = 6. For Vector3.left, the clones sit
        // at local x 25, 15, 5, -5, -15 and -25.
        var spanInDirection = Mathf.Abs(Vector3.Dot(span, directionToFill));
        var objectBoundsInDirection = Mathf.Abs(Vector3.Dot(objectBounds.size, directionToFill));
        spanInDirection += objectBoundsInDirection; // <= to add enough in corners (2.5.17)
        var neededAmount = Mathf.CeilToInt(spanInDirection/objectBoundsInDirection) + 1;

        var nextPos = -spanInDirection * directionToFill * 0.5f;
        var nextPosInc = directionToFill * objectBoundsInDirection;

        // Existing clones are reused when the clones are rebuilt: missing ones are instantiated
        // and surplus ones are destroyed from the front of the list.
        var neededClones = neededAmount - clonesList.Count;

        for (; neededClones > 0; neededClones--)
        {
            var newClone = Instantiate(objectToLoop.gameObject) as GameObject;
            if (newClone != null)
            {
                newClone.SetActive(true);
                clonesList.Add(newClone);
            }
        }

        for (; neededClones < 0; neededClones++)
        {
            Destroy(clonesList[0]);
            clonesList.RemoveAt(0);
        }

        foreach (var clone in clonesList)
        {
            clone.transform.localPosition = nextPos;
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(transform, clone.transform);
            nextPos += nextPosInc;
        }
    }
    

    private void Update()
    {
        if (camera != null)
        {
            // Example: with maxDistance 20, distanceStep 5 and a z gap of 30, maxDistance becomes
            // 35 and the clones are rebuilt for the wider view.
            var objectAndCameraZDiff = Mathf.Abs(transform.position.z - camera.transform.position.z);

            if (objectAndCameraZDiff > maxDistance)
            {
                maxDistance = objectAndCameraZDiff + distanceStep;
                CreateClones();
            }

            var positionDelta = new Vector2(camera.transform.position.x - transform.position.x,
                                             camera.transform.position.y - transform.position.y);

            if (loopHorizontal)
            {
                transform.position = BoundMovingObjectToObjectBoundaries(transform.position, Vector3.left, positionDelta);
            }

            if (loopVertical)
            {
                transform.position = BoundMovingObjectToObjectBoundaries(transform.position, Vector3.up, positionDelta);
            }
        }
    }

    /// <summary>
    /// Example: with template width 10 and the camera 23 units to the right along x, dir is left
    /// and posInDirection is -23. Magnitude is floor(2.3) = 2, so pos moves 20 to the right and a
    /// 3-unit offset remains.
    /// </summary>
    private Vector3 BoundMovingObjectToObjectBoundaries(Vector3 pos, Vector3 dir, Vector3 positionDelta)
    {
        var posInDirection = Vector3.Dot(dir, positionDelta);
        var objectBoundsInDir = Mathf.Abs(Vector3.Dot(dir, objectBounds.size));
        var sign = (posInDirection < 0) ? -1f : 1f;
        var magnitude = Mathf.Abs(posInDirection/objectBoundsInDir);

        magnitude = Mathf.Floor(magnitude);

        return pos + (sign*dir*objectBoundsInDir*magnitude);
    }
}
