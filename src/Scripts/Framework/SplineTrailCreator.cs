using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplineTrailCreator : MonoBehaviour {

	public string[] objectName;
	public float trailPlaneNormalOffset;

	public int spawnThickness = 1;
	public float width = 1;
	public float startScale = 1;
	public float middleScale = 1;
	public float endScale = 1;
	public Vector3 trailPlaneNormal = Vector3.forward;

	void Awake () 
	{
		List<Transform> nodes = GetNodes();
		GenerateTrail(nodes);
		Destroy(this);
	}

	private List<Transform> GetNodes () 
	{
		List<Transform> nodes = new List<Transform>(); 

		int num = 1;

		Transform curNode = transform.Find(num.ToString());

		while(curNode != null)
		{
			nodes.Add(curNode);
			num++;

			curNode = transform.Find(num.ToString());
		}

		return nodes;
	}

	/// <summary>
	/// Spawns the prefabs alongside a spline
	/// </summary>
	/// <param name="transforms">Transforms of the control points to interpolate through</param>
	protected void GenerateTrail (IList<Transform> transforms) 
	{
		if(transforms.Count < 2)
		{
			return;
		}

		//Loop once over all segments
		for(int totalIndex = 0; totalIndex < transforms.Count - 1; totalIndex++)
		{
			//Control points for the catmull-rom-spline-segment
			Vector3 p0 = transforms[Mathf.Max(totalIndex - 1,0)].position;
			Vector3 p1 = transforms[totalIndex].position;
			Vector3 p2 = transforms[totalIndex + 1].position;
			Vector3 p3 = transforms[Mathf.Min(totalIndex + 2,transforms.Count-1)].position;

			//Spawn several points per spline
			for(int splineIndex = 0; splineIndex < spawnThickness; splineIndex++)
			{
				//Current progress on whole spline
				float totalProgress = (float) (totalIndex * spawnThickness + splineIndex) / (float)((transforms.Count - 1) * spawnThickness);

				//Current progress on spline segment
				float t = (float) splineIndex/ (float)spawnThickness;

				//Retrieve position between catmull-rom-spline-segment control points
				Vector3 pointPos = GetPointWithOffsetFromSplineSegment(p0, p1, p2, p3, t,Random.Range(-1f,1f) * width*0.5f*GetScaleForState(totalProgress));

				SpawnObjectToPosition(pointPos);
			}
		}
	}

	protected float GetScaleForState(float t)
	{
		float startTransitionWeight = Mathf.Min(Mathf.Max(1f-t*2f,0),1); 
		float endTransitionWeight = Mathf.Max((t-0.5f)*2f,0);		
		return startScale*startTransitionWeight + middleScale * (1f - startTransitionWeight - endTransitionWeight) + endScale * endTransitionWeight;
	}

	/// <summary>
	/// Draws a spline through the supplied transform positions
	/// </summary>
	/// <param name="transforms">Transforms of the control points to interpolate through</param>
	/// <param name="samplePointsPerSegment">Points per spline</param>
	protected void DrawDebugSpline(IList<Transform> transforms, int samplePointsPerSegment)
	{
		if(transforms.Count < 2)
		{
			return;
		}

		Vector3 lastPosition = transforms[0].position;

		//Loop once over all segments
		for(int totalIndex = 0; totalIndex < transforms.Count - 1; totalIndex++)
		{
			//Control points for the catmull-rom-spline-segment
			Vector3 p0 = transforms[Mathf.Max(totalIndex - 1,0)].position;
			Vector3 p1 = transforms[totalIndex].position;
			Vector3 p2 = transforms[totalIndex + 1].position;
			Vector3 p3 = transforms[Mathf.Min(totalIndex + 2,transforms.Count-1)].position;

			//Spawn several points per spline
			for(int splineIndex = 0; splineIndex < samplePointsPerSegment; splineIndex++)
			{
				//Current progress on spline segment
				float t = (float) splineIndex/ (float)samplePointsPerSegment;

				//Current progress on whole spline
				float totalProgress =  (float) (totalIndex * samplePointsPerSegment + splineIndex) / (float)((transforms.Count - 1) * samplePointsPerSegment);

				float yscale = GetScaleForState(totalProgress);


				//Retrieve position between catmull-rom-spline-segment control points
				Vector3 pointPos = UtilityFunctions.InterpolateFromCatmullRomSpline(p0, p1, p2, p3, t);

				Gizmos.color = Color.white;
				Gizmos.DrawLine(lastPosition,pointPos);

				Vector3 normalToVelocity = GetSplineNormal(UtilityFunctions.CatmullRomTangent(p0, p1, p2, p3, t));

				Gizmos.color = Color.green;
				Gizmos.DrawLine(pointPos-0.5f*width*normalToVelocity*yscale,pointPos+0.5f*width*normalToVelocity*yscale);
				lastPosition = pointPos;
			}
		}
	}

	protected void SpawnObjectToPosition (Vector3 pos) 
	{
		GameObject visual = new GameObject();
		visual.name = UtilityFunctions.GetRandomEntryFromList<string>(objectName);
		visual.transform.parent = this.gameObject.transform;
		visual.transform.position = pos;
		visual.transform.rotation = Quaternion.AngleAxis(Random.Range(0f,360f),Vector3.forward);
	}

	protected Vector3 GetSplineNormal (Vector3 tangent) 
	{
		Vector3 normal = Vector3.Cross(tangent,trailPlaneNormal);
		return normal.normalized;
	}

	protected Vector3 GetPointWithOffsetFromSplineSegment (Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t, float offset) 
	{
		Vector3 pointOnSpline = UtilityFunctions.InterpolateFromCatmullRomSpline(p1, p2, p3, p4, t);
		Vector3 normalToVelocity = GetSplineNormal(UtilityFunctions.CatmullRomTangent(p1, p2, p3, p4, t));
		
		return pointOnSpline + normalToVelocity * offset + Random.Range(-trailPlaneNormalOffset,trailPlaneNormalOffset) * trailPlaneNormal;
	}

	protected void OnDrawGizmos() 
	{
		List<Transform> nodes = GetNodes();
		DrawDebugSpline(nodes, spawnThickness);
	}
}
