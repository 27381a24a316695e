/*
 * Steers an object by setting CurrentVelocity every TimeToCheck seconds from hybrid reciprocal
 * velocity obstacle (HRVO) cones, one per neighbour. Start gathers the other tagged
 * CollisionAvoidanceObject components once and starts a coroutine. On each tick,
 * RecalculateVelocity sorts the neighbours by distance, builds a VO and an RVO cone for each of
 * the nearest eight, merges each pair into an HRVO, and passes the list to
 * CalculateOptimalVelocity. That method keeps PreferredVelocity when it lies outside every cone.
 * Otherwise it splits the cone legs at their crossings and picks the outside point closest to
 * PreferredVelocity. The static helpers work in 2D velocity space.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollisionAvoidanceSensor : CollisionAvoidanceObject
{
	/// <summary>
	/// Only this many of the nearest neighbours get a cone on each tick.
	/// </summary>
	private const int NEIGHBOUR_COUNT = 8;

	/// <summary>
	/// Filled once in Start and re-sorted by distance on every recalculation, so objects tagged
	/// later are never added.
	/// </summary>
	private readonly List<CollisionAvoidanceObject> otherObjects = new List<CollisionAvoidanceObject>();

	/// <summary>
	/// Scratch lists reused across calls; each is cleared before it is filled, so its contents hold
	/// only for the current calculation.
	/// </summary>
	private readonly List<Ray2D> cachedSegments = new List<Ray2D>();
	private readonly List<SegmentIntersectionPoint> cachedintersectionPoints = new List<SegmentIntersectionPoint>();
	private readonly List<Cone> cachedCones = new List<Cone>();

	/// <summary>
	/// Returned unchanged whenever it lies outside every HRVO; Start also copies it into
	/// CurrentVelocity.
	/// </summary>
	public Vector2 PreferredVelocity { get; set; }

	/// <summary>
	/// Caps only a velocity found by the search; the early return of PreferredVelocity is not
	/// capped.
	/// </summary>
	public float MaxSpeed { get; set; }

	public float TimeToCheck { get; set; }

	protected override void Start()
	{
		CurrentVelocity = PreferredVelocity;
		// Overwrites any value set before Start. The coroutine receives it by value, so later
		// changes to TimeToCheck do not alter the interval.
		TimeToCheck = 0.1f;
		base.Start();
		// Must run before StartCoroutine, because the coroutine's first step runs immediately and
		// needs the neighbour list.
		GetOtherObjects();

		StartCoroutine(Recalculate(TimeToCheck));
	}

	private IEnumerator Recalculate(float time)
	{
		while (true)
		{
			RecalculateVelocity();

			yield return new WaitForSeconds(time);
		}
	}

	protected virtual void GetOtherObjects()
	{
		var objects = GameObject.FindGameObjectsWithTag("CollisionAvoidanceObject");
		foreach (var objectItem in objects)
		{
			if (!objectItem.activeSelf)
			{
				continue;
			}
			var obj = objectItem.GetComponent<CollisionAvoidanceObject>();
			// Excludes this sensor so it never builds a cone against itself; objects without the
			// component are skipped.
			if (obj != null && obj != this)
			{
				otherObjects.Add(obj);
			}
		}
	}

	protected int CompareNeighbours(CollisionAvoidanceObject a, CollisionAvoidanceObject b)
	{
		// Compares squared distances to this object; a negative difference puts a first, so
		// sorting gives nearest first.
		float temp = (a.transform.position - transform.position).sqrMagnitude - (b.transform.position - transform.position).sqrMagnitude;
		if (temp == 0)
		{
			return 0;
		}
		return temp < 0 ? -1 : 1;
	}

	protected void RecalculateVelocity()
	{
		cachedCones.Clear();

		var tempVO = new Cone();
		var tempRVO = new Cone();
		var tempHRVO = new Cone();

		otherObjects.Sort(CompareNeighbours);

		// With fewer than eight others, only that many cones are built; with none, the list stays
		// empty and the preferred velocity is kept.
		for (int i = 0; i < Mathf.Min(NEIGHBOUR_COUNT, otherObjects.Count); i++)
		{
			var otherObj = otherObjects[i];
			CreateVOAndRVO(this, otherObj, ref tempVO, ref tempRVO);
			CombineVOAndRVOToHRVO(tempVO, tempRVO, this, ref tempHRVO);
			// The three temporary cones are overwritten for every neighbour, so the HRVO is
			// cloned; otherwise every entry would be one object holding the last cone.
			cachedCones.Add(tempHRVO.Clone());
		}

		CurrentVelocity = CalculateOptimalVelocity(cachedCones);
	}

	protected Vector2 CalculateOptimalVelocity(List<Cone> hrvos)
	{
		bool insideHRVO = true;

		// An empty cone list gives false, so PreferredVelocity is returned directly.
		insideHRVO = isPointInsideHRVOS(PreferredVelocity, hrvos, null);

		if (!insideHRVO)
		{
			return PreferredVelocity;
		}

		cachedSegments.Clear();
		cachedintersectionPoints.Clear();

		// Each cone contributes its two legs as unit rays from its apex.
		ExtractRayListFromCones(hrvos, cachedSegments);

		var optimalVelocity = Vector2.zero;
		// If no segment with both ends outside is found, the result stays Vector2.zero.
		float optimalDistance = float.MaxValue;

		foreach (var segment in cachedSegments)
		{
			// The list always holds at least the apex and the far end point, so indexes 0 and 1
			// exist below.
			CalculateIntersectionPoints(segment, cachedSegments, cachedintersectionPoints);

			for (int i = 0; i < cachedintersectionPoints.Count; i++)
			{
				var p = cachedintersectionPoints[i];
				p.inside = isPointInsideHRVOS(p.point, hrvos, null);
				// The list indexer returns a copy of the struct, so the changed copy must be
				// written back.
				cachedintersectionPoints[i] = p;
			}

			// After a segment with both ends outside has been used, the following segment is
			// skipped once.
			bool considerLastPoint = true;

			// A piece of a leg is a candidate only when both of its ends lie outside every cone.
			if (!cachedintersectionPoints[0].inside)
			{
				if (!cachedintersectionPoints[1].inside)
				{
					var point = ClosestPointAtSegment(PreferredVelocity, cachedintersectionPoints[0].point, cachedintersectionPoints[1].point);
					float sqdist = (point - PreferredVelocity).sqrMagnitude;
					if (sqdist < optimalDistance)
					{
						optimalVelocity = point;
						optimalDistance = sqdist;
					}
					considerLastPoint = false;
				}
			}

			// Walks the remaining consecutive pairs (i, i+1) the same way, covering the sorted leg
			// piece by piece.
			for (int i = 1; i < cachedintersectionPoints.Count - 1; i++)
			{
				if (!considerLastPoint)
				{
					considerLastPoint = true;
					continue;
				}

				if (!cachedintersectionPoints[i].inside)
				{
					if (!cachedintersectionPoints[i + 1].inside)
					{
						var point = ClosestPointAtSegment(PreferredVelocity, cachedintersectionPoints[i].point, cachedintersectionPoints[i + 1].point);
						float sqdist = (point - PreferredVelocity).sqrMagnitude;
						if (sqdist < optimalDistance)
						{
							optimalVelocity = point;
							optimalDistance = sqdist;
						}
						considerLastPoint = false;
					}
				}

			}

		}

		// Example: a result of (6,8) with MaxSpeed 5 has length 10 and becomes (3,4).
		if (optimalVelocity.magnitude > MaxSpeed)
		{
			optimalVelocity = optimalVelocity.normalized * MaxSpeed;
		}
		return optimalVelocity;
	}

	protected void CalculateIntersectionPoints(Ray2D ray, List<Ray2D> rays, List<SegmentIntersectionPoint> points)
	{
		points.Clear();

		var intersectionPoint = Vector2.zero;
		var tempPoint = new SegmentIntersectionPoint();
		tempPoint.point = ray.origin;

		points.Add(tempPoint);

		// The direction has unit length, so this point lies 100 units out; crossings farther than
		// that sort after it.
		tempPoint.point = ray.origin + ray.dir * 100; // hack :/

		// tempPoint is a struct, so each Add stores a copy that later edits to the variable do not
		// change.
		points.Add(tempPoint);

		foreach (var r in rays)
		{
			// Reference comparison: this skips the leg itself.
			if (ray == r)
			{
				continue;
			}

			if (!IntersectLines(ray.origin, ray.origin + ray.dir, r.origin, r.origin + r.dir, ref intersectionPoint))
			{
				continue;
			}

			// Keeps only crossings ahead of both ray origins, because cone legs extend in one
			// direction only.
			if (Vector2.Dot(intersectionPoint - ray.origin, ray.dir) < 0)
			{
				continue;
			}

			if (Vector2.Dot(intersectionPoint - r.origin, r.dir) < 0)
			{
				continue;
			}

			tempPoint.point = intersectionPoint;

			points.Add(tempPoint);
		}

		// Sorting by distance from the apex makes neighbouring entries the ends of consecutive
		// pieces of the leg.
		points.Sort((a, b) =>
		{
			float temp = (a.point - ray.origin).sqrMagnitude - (b.point - ray.origin).sqrMagnitude;
			if (temp == 0)
			{
				return 0;
			}
			return temp < 0 ? -1 : 1;
		});
	}

	protected void ExtractRayListFromCones(List<Cone> cones, List<Ray2D> rays)
	{
		foreach (var cone in cones)
		{
			// Appends without clearing; the caller clears the list first.
			rays.Add(new Ray2D(cone.origin, cone.leftLeg.normalized));
			rays.Add(new Ray2D(cone.origin, cone.rightLeg.normalized));
		}
	}

	/// <summary>
	/// Returns true as soon as one cone contains the point. Passing exclude skips that same
	/// instance.
	/// </summary>
	protected bool isPointInsideHRVOS(Vector2 point, List<Cone> hrvos, Cone exclude)
	{
		bool insideHRVO = false;
		foreach (var cone in hrvos)
		{
			if (cone == exclude)
			{
				continue;
			}

			if (!IsPointInsideCone(point, cone))
			{
				continue;
			}

			insideHRVO = true;
			break;
		}

		return insideHRVO;
	}

	protected void CreateVOAndRVO(CollisionAvoidanceObject a, CollisionAvoidanceObject b, ref Cone vo, ref Cone rvo)
	{
		var direction = b.Position - a.Position;
		var distance = b.Radius + a.Radius;

		// The sine of the half-angle is the combined radius over the distance. It is clamped to 1
		// so that overlapping objects give 90 degrees instead of NaN from Asin.
		float phi = Mathf.Min(distance / direction.magnitude, 1f);
		float delta = Mathf.Asin(phi);
		float cos = Mathf.Cos(delta);
		float sin = Mathf.Sin(delta);

		// Rotates the unnormalized direction counterclockwise by delta. Example: direction (10,0)
		// with radii summing to 5 gives delta 30 degrees and leftLeg (8.66, 5).
		float x = direction.x * cos - direction.y * sin;
		float y = direction.y * cos + direction.x * sin;

		direction.Normalize();

		var leftLeg = new Vector2(x, y);
		// Reflects leftLeg across the centre line; in the example it becomes (8.66, -5).
		var rightLeg = 2 * Vector2.Dot(leftLeg, direction) * direction - leftLeg;

		vo.leftLeg = leftLeg;
		vo.rightLeg = rightLeg;
		// The VO apex is the other object's velocity; the RVO apex is the average of both
		// velocities.
		vo.origin = b.CurrentVelocity;

		rvo.leftLeg = leftLeg;
		rvo.rightLeg = rightLeg;
		rvo.origin = (a.CurrentVelocity + b.CurrentVelocity) * 0.5f;
	}

	protected void CombineVOAndRVOToHRVO(Cone vo, Cone rvo, CollisionAvoidanceObject a, ref Cone hrvo)
	{
		var rvoDirection = (rvo.leftLeg + rvo.rightLeg) * 0.5f;
		var origShipCurrentVelocity = a.CurrentVelocity - rvo.origin;

		// True when a's velocity, taken relative to the RVO apex, lies clockwise of the legs'
		// bisector.
		bool RotCW = IsRotationCW(rvoDirection, origShipCurrentVelocity);

		if (RotCW)
		{
			hrvo.rightLeg = rvo.rightLeg;
			hrvo.leftLeg = vo.leftLeg;
			// The apex is where the RVO right leg meets the VO left leg. If the lines are
			// parallel, origin keeps its previous value.
			IntersectLines(rvo.origin, rvo.origin + rvo.rightLeg, vo.origin, vo.origin + vo.leftLeg, ref hrvo.origin);
		}
		else
		{
			hrvo.rightLeg = vo.rightLeg;
			hrvo.leftLeg = rvo.leftLeg;
			IntersectLines(vo.origin, vo.origin + vo.rightLeg, rvo.origin, rvo.origin + rvo.leftLeg, ref hrvo.origin);
		}
	}

	protected void RefreshDebugMesh(Cone vo)
	{
		// Requires a MeshFilter on this object and draws the cone as a single triangle.
		var mesh = GetComponent<MeshFilter>().mesh;

		var newVertecies = new Vector3[3];

		var leg1 = vo.origin + vo.leftLeg * 10;
		var leg2 = vo.origin + vo.rightLeg * 10;

		// The 2D x and y are laid on the XZ plane.
		newVertecies[0] = new Vector3(vo.origin.x, 0, vo.origin.y);
		newVertecies[1] = new Vector3(leg1.x, 0, leg1.y);
		newVertecies[2] = new Vector3(leg2.x, 0, leg2.y);

		// InverseTransformDirection applies the inverse rotation only, not the position.
		newVertecies[0] = transform.InverseTransformDirection(newVertecies[0]);
		newVertecies[1] = transform.InverseTransformDirection(newVertecies[1]);
		newVertecies[2] = transform.InverseTransformDirection(newVertecies[2]);

		mesh.vertices = newVertecies;
		mesh.triangles = new int[] { 0, 1, 2 };
	}

	public static bool IntersectLines(Vector2 l1p1, Vector2 l1p2, Vector2 l2p1, Vector2 l2p2, ref Vector2 intersectionPoint)
	{
		// Writes each line as a*x + b*y = c, with a = y1 - y2 and b = x2 - x1, and solves both
		// with Cramer's rule; the lines are infinite, not segments.
		var line1Start2EndY = l1p1.y - l1p2.y;
		var line1EndX2StartX = l1p2.x - l1p1.x;
		float c1 = line1Start2EndY * l1p1.x + line1EndX2StartX * l1p1.y;

		var line2Start2EndY = l2p1.y - l2p2.y;
		var line2EndX2StartX = l2p2.x - l2p1.x;
		var c2 = line2Start2EndY * l2p1.x + line2EndX2StartX * l2p1.y;
		var determinant = line1Start2EndY * line2EndX2StartX - line2Start2EndY * line1EndX2StartX;

		// Parallel or degenerate lines give a zero determinant, and intersectionPoint is left
		// unchanged.
		if (Mathf.Abs(determinant) <= float.Epsilon)
		{
			return false;
		}

		// Example: lines (0,0)-(1,1) and (0,1)-(1,0) give c1 = 0, c2 = 1, determinant -2 and the
		// point (0.5, 0.5).
		intersectionPoint.x = (line2EndX2StartX * c1 - line1EndX2StartX * c2) / determinant;
		intersectionPoint.y = (line1Start2EndY * c2 - line2Start2EndY * c1) / determinant;
		return true;
	}

	public static bool IsPointInsideCone(Vector2 point, Cone cone)
	{
		var v = point - cone.origin;
		// A zero offset, or one along leftLeg, gives an angle of 0 and counts as outside.
		var d = Vector2.Angle(cone.leftLeg, v);

		if (d <= float.Epsilon)
		{
			return false;
		}

		// Inside means between the legs, with leftLeg counterclockwise of rightLeg as
		// CreateVOAndRVO builds them.
		if (IsRotationCW(cone.leftLeg, v) && !IsRotationCW(cone.rightLeg, v))
		{
			return true;
		}

		return false;
	}

	public static bool IsRotationCW(Vector2 dir1, Vector2 dir2)
	{
		// Negative means dir2 is clockwise of dir1; for example, (1,0) then (0,-1) gives -1.
		// Mathf.Sign returns 1 for zero, so collinear vectors are not clockwise.
		var crossProduct = dir1.x * dir2.y - dir1.y * dir2.x;
		var side = Mathf.Sign(crossProduct);
		return side < 0;
	}

	public static Vector2 ClosestPointAtSegment(Vector2 point, Vector2 segment1, Vector2 segment2)
	{
		var v = segment2 - segment1;
		var distance = v.magnitude;
		var direction = v / distance;
		var p2 = point - segment1;
		// t is the projection as a fraction of the segment length, clamped to the ends. Example:
		// segment (0,0)-(10,0) and point (4,3) give t = 0.4 and (4,0).
		var t = (Vector2.Dot(p2, direction)) / distance;

		if (t <= 0)
		{
			return segment1;
		}
		if (t >= 1)
		{
			return segment2;
		}

		return segment1 + v * t;
	}


	/// <summary>
	/// An apex plus two leg directions, which need not have unit length.
	/// </summary>
	public class Cone
	{
		public Vector2 leftLeg;
		public Vector2 rightLeg;
		public Vector2 origin;

		public Cone Clone()
		{
			return new Cone()
			{
				leftLeg = this.leftLeg,
				rightLeg = this.rightLeg,
				origin = this.origin
			};
		}
	}



	/// <summary>
	/// A class, so the equality check in CalculateIntersectionPoints compares references.
	/// </summary>
	public class Ray2D
	{
		public Vector2 origin;
		public Vector2 dir;

		public Ray2D(Vector2 o, Vector2 d)
		{
			origin = o;
			dir = d;
		}
	}

	/// <summary>
	/// inside is filled in by CalculateOptimalVelocity after the points have been collected and
	/// sorted.
	/// </summary>
	public struct SegmentIntersectionPoint
	{
		public Vector2 point;
		public bool inside;
	}
}
