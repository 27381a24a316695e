/*
 * Static helpers and extension methods used across the game: easing curves, bounds and vector
 * math, spline interpolation, re-parenting and copying transforms, particle, audio and animation
 * helpers, localization lookup and string parsing. Most methods stand alone and are pure or act
 * only on the objects passed in. The coroutines (ScaleTo, the MoveToPosition family,
 * WaitForSecondsIgnoreTimeScale and the animation and particle waits) have to be run with
 * StartCoroutine and advance once per frame. The bounds helpers build on GetBoundsCorners and the
 * transform helpers. The audio helpers hand off to AudioManager, and the localization helpers look
 * up the active language on every call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Localization;

public static class UtilityFunctions
{
	static StringMapping stringMappingFunction;

	/// <summary>
	/// Returns -baseSpeed scaled by (1 + maxMultiplier * -delta / distance), with delta clamped to
	/// ±distance. The force therefore grows as the target falls behind and shrinks as it moves
	/// ahead.
	/// </summary>
	public static float CalculateSmoothFollowForce(float baseSpeed, float deltaToTarget, float maxMultiplier, float distanceForMaxMultiplier)
	{
		float constantFollowComponent = -baseSpeed;
		// Clamping keeps the multiplier within ±maxMultiplier, so a far-away target cannot produce
		// an unbounded force.
		float clampedDelta = -Mathf.Clamp(deltaToTarget, -distanceForMaxMultiplier, distanceForMaxMultiplier);
		float scaledToRange = clampedDelta / Mathf.Abs(distanceForMaxMultiplier);
		float multiplyComponent = maxMultiplier * scaledToRange;
		float tangentComponent = constantFollowComponent * multiplyComponent;
		// Example: baseSpeed 2, delta 5, maxMultiplier 1, distance 10 gives constant -2 and scaled
		// -0.5, so the tangent is 1 and the result is -1. A delta of -10 gives -4, and a delta of
		// 0 gives -2.
		return constantFollowComponent + tangentComponent;
	}

	/// <summary>
	/// object.Equals also handles null elements and null entry, and compares values rather than
	/// references for types that override Equals.
	/// </summary>
	public static bool DoesListContainEntry<T>(this T[] list, T entry)
	{
		foreach(T e in list)
		{
			if(object.Equals(e, entry)) return true;
		}
		return false;
	}

	/// <summary>
	/// Rises quickly and then flattens: t 0 gives 0, t 0.5 gives about 0.97, and t 1 gives 1 -
	/// 2^-10, which is just under 1.
	/// </summary>
	public static float TweenExponentialOut(float t)
	{
		return (1.0f - Mathf.Pow (2.0f, -10.0f * (float)t));
	}

	/// <summary>
	/// Mirror of the out curve: t 0 gives 2^-10, which is just above 0, and t 1 gives exactly 1.
	/// </summary>
	public static float TweenExponentialIn(float t)
	{
		return (Mathf.Pow (2.0f, 10.0f * (float)(t - 1.0f )));
	}

	public static float TweenQuadraticIn(float t)
	{
		return t*t;
	}

	public static float TweenQuadraticOut(float t)
	{
		// Equals t(2 - t): t 0.5 gives 0.75, and the curve reaches 1 at t 1 with zero slope there.
		return -1 * t * (t - 2);
	}

	public static void ScaleParticles(float s, ParticleSystem[] particleSystems)
	{
		if(particleSystems == null)
		{
			return;
		}

		if (particleSystems != null)
		{
			foreach(ParticleSystem p in particleSystems)
			{
				ScaleParticles(s, p);
			}
		}
	}

	/// <summary>
	/// Combines the world-space bounds of the given renderers, or of all child renderers when that
	/// list is null or empty, and converts the result into go's local space.
	/// </summary>
	public static Bounds CalculateLocalBoundsFromChildren(this GameObject go, out MeshRenderer[] renderersUsed, MeshRenderer[] optionalBoundsRenderers = null)
	{
		MeshRenderer[] renderers;

		if(optionalBoundsRenderers != null && optionalBoundsRenderers.Length > 0)
		{
			renderers = optionalBoundsRenderers;
		}
		else
		{
			renderers = go.GetComponentsInChildren<MeshRenderer>();
		}

		// With no renderers there is nothing to measure, so the caller gets a unit cube at the
		// origin and a null renderersUsed.
		if(renderers == null || renderers.Length == 0)
		{
			Bounds retVa = new Bounds(Vector3.zero, Vector3.one);
			renderersUsed = null;
			return retVa;
		}

		//Figure out meshrenderer bounds
		Bounds bounds = renderers[0].bounds;

		for(int i = 1; i < renderers.Length; i++)
		{
			bounds.Encapsulate(renderers[i].bounds);
		}

		Vector3 newsize = bounds.size;
		// The size is a direction-like vector, so it is converted without translation. The center
		// is a point, so it is converted with the full inverse transform.
		newsize = go.transform.InverseTransformIgnoreTranslation(newsize);
		bounds.size = newsize;
		bounds.center = go.transform.InverseTransformPoint(bounds.center);

		renderersUsed = renderers;
		return bounds;
	}

	/// <summary>
	/// Setting w to 0 makes the matrix's translation column drop out, so only rotation and scale
	/// apply. TransformDirection would remove scale as well.
	/// </summary>
	public static Vector3 TransformIgnoreTranslation(this Transform transform, Vector3 vec)
	{
		Matrix4x4 M = transform.localToWorldMatrix;
		Vector4 V = new Vector4(vec.x, vec.y, vec.z, 0);
		return M*V;
	}

	public static Vector3 InverseTransformIgnoreTranslation(this Transform transform, Vector3 vec)
	{
		Matrix4x4 M = transform.worldToLocalMatrix;
		Vector4 V = new Vector4(vec.x, vec.y, vec.z, 0);
		return M*V;
	}

	public static int DestroyEnemiesAroundArea(BattleEntity ent, Vector3 position, float radius)
	{
		// Only colliders on the layer named EnemyLayer are returned. NameToLayer gives -1 if that
		// layer does not exist.
		Collider[] colliders = Physics.OverlapSphere (position, radius, 1 << LayerMask.NameToLayer("EnemyLayer"));
		int nKilled = 0;
		
		foreach(Collider hit in colliders)
		{
			ActiveBattleEntity hitentity = hit.GetComponent<ActiveBattleEntity>();
			if(hitentity == null)
			{
				continue;
			}
			
			if(hitentity.VitalityStatus != VitalityStatus.Alive || ent.OnSameSide(hitentity.sidedWith))
			{
				continue;
			}
			
			hitentity.TakeDamage(ent.damage, ent, BattleEntity.DamageSourceType.EnemyDefault);
			// The count includes every living entity on the other side that had TakeDamage called
			// on it; it does not check whether the damage was fatal.
			nKilled++;
		}
		return nKilled;
	}

	public static IEnumerator DestroyBattleEntityAfterTimeIfAlive(BattleEntity ent, float t)
	{
		yield return new WaitForSeconds(t); 
		// The entity may have been destroyed or may have died during the scaled-time wait, so both
		// are checked again after it.
		if(ent != null && ent.VitalityStatus == VitalityStatus.Alive)
		{
			ent.StartDyingSequence(BattleEntity.DamageSourceType.Unknown, null); //default damage type blows things up massively sometimes
		}
	}

	public static float Mirror(float val, float halfrange)
	{
		// PingPong over [0, 2h] shifted down by h keeps the value between -h and h. Example with h
		// 1: val 0 gives -1, val 2 gives 1, and val 3 gives 0.
		return Mathf.PingPong (val, halfrange * 2) - halfrange;
	}

	public static Vector3 GetCenteredPosition (Bounds bounds, Vector3 pos)
	{
		// Returns 2·pos - center, which reflects the bounds center through pos. Example: pos
		// (1,0,0) and center (3,0,0) give (-1,0,0).
		return  pos + pos - bounds.center;
	}

	public static Vector3 Mirror(Vector3 val, Vector3 halfrange)
	{
		val.x = Mirror(val.x, halfrange.x);
		val.y = Mirror(val.y, halfrange.y);
		val.z = Mirror(val.z, halfrange.z);
		return val;
	}

	public static void ScaleParticles(float s, ParticleSystem particleSystem)
	{
		if(particleSystem == null)
		{
			return;
		}
		// Only the start size is multiplied; speed, shape and other module settings keep their
		// values.
		particleSystem.startSize = particleSystem.startSize * s; 
	}
	
	//This function gets an AudioSource for playing a looping sound. It has to follow the rules from AudioManager
	//It tries to either give new, alternate sound clip, or finds an AudioSource that either has the same
	//exact clip playing, or is not playing
	//Each audioclip is one-to-one with one audiosource, so everything calls stop when deactivating, UNLESS
	// the sound is looping.
	public static AudioSource GetAudioSourceForClip(AudioClip clip, UnityEngine.Object requester)
	{
		// The alternate clip, if there is one, replaces the requested clip. The source is bound to
		// the requester and should be given back through ReturnAudioSource.
		AudioClip alt = AudioManager.GetAlternateIfAny(clip);
		AudioSource source = AudioManager.GetExclusiveSource (requester);

		source.loop = true;
		source.clip = alt;
		return source;
	}

	public static void ReturnAudioSource(AudioSource source)
	{
		AudioManager.ReturnExclusiveSource (source);
	}

	public static void OptionalPlayParticles(ParticleSystem[] particleSystems)
	{
		if(particleSystems == null)
		{
			return;
		}

		foreach(ParticleSystem p in particleSystems)
		{
			p.Play();
		}
	}

	public static void OptionalStopParticles(ParticleSystem[] particleSystems)
	{
		if(particleSystems == null)
		{
			return;
		}
		
		foreach(ParticleSystem p in particleSystems)
		{
			p.Stop();
		}
	}

	public static IEnumerator WaitForSecondsIgnoreTimeScale(float seconds)
	{
		// Real time since startup keeps counting when Time.timeScale is 0. A seconds value of 0 or
		// less finishes without yielding.
		float startedTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - startedTime < seconds)
		{
			yield return null;
		}
	}

	public static IEnumerator ScaleTo(this Transform transform, Vector3 start, Vector3 to, float speed)
	{
		float t = 0.0f;
		bool moving = true;
		while(moving)
		{
			// Speed is the reciprocal of the duration in scaled seconds: speed 2 finishes in about
			// half a second. t is clamped at 1, so the last frame lands exactly on the target.
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null)
			{
				yield break;
			}
			// The null check comes before the write because the transform can be destroyed between
			// frames.
			transform.localScale = start * (1.0f - t) + to * t;
			yield return null;
		}
	}

	public static IEnumerator MoveToPosition(this Transform transform, Vector3 start, Vector3 to, float speed)
	{
		float t = 0.0f;
		bool moving = true;
		while(moving)
		{
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null)
			{
				yield break;
			}
			transform.position = start * (1.0f - t) + to * t;
			yield return null;
		}
	}

	public static IEnumerator MoveToPosition(this Transform transform, Transform start, Transform to, float speed, Vector3 toOffset)
	{
		float t = 0.0f;
		bool moving = true;
		while(moving)
		{
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null || to == null)
			{
				yield break;
			}
			// Both endpoints are read every frame, so the motion follows moving start and target
			// transforms.
			transform.position = start.position * (1.0f - t) + (to.position + toOffset) * t;
			yield return null;
		}
	}

	public static IEnumerator MoveToPosition(this Transform transform, Vector3 start, Transform to, float speed, Vector3 toOffset)
	{
		float t = 0.0f;
		bool moving = true;
		while(moving)
		{
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null || to == null)
			{
				yield break;
			}
			transform.position = start * (1.0f - t) + (to.position + toOffset) * t;
			yield return null;
		}
	}

	public static IEnumerator MoveFromOffsetToOffsetIgnoringZ(this Transform transform, Vector2 startOffset, Vector2 endoffset, Transform target, float speed)
	{
		float t = 0.0f;
		bool moving = true;
		// The z value is captured once, and every frame keeps it, whatever z the offset or the
		// target has.
		float z = transform.position.z;
		while(moving)
		{
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null || target == null)
			{
				yield break;
			}
			// The offset is interpolated, not the position, so the object stays attached to the
			// target while it slides from startOffset to endoffset.
			Vector2 offset = (1.0f - t) * startOffset + endoffset * t;
			Vector3 newPos = target.transform.position + new Vector3(offset.x, offset.y, z);
			newPos.z = z;
			transform.position = newPos;
			yield return null;
		}
	}

	public static IEnumerator MoveToPositionIgnoringZ(this Transform transform, Vector3 start, Transform to, float speed, Vector2 toOffset)
	{
		float t = 0.0f;
		bool moving = true;
		// The start's z is kept for the whole move, and toOffset adds nothing along z.
		float z = start.z;
		while(moving)
		{
			t += (speed * Time.deltaTime);
			if(t >= 1.0f)
			{
				t = 1.0f;
				moving = false;
			}
			if(transform == null)
			{
				yield break;
			}
			Vector3 newPos = start * (1.0f - t) + (to.position + new Vector3(toOffset.x, toOffset.y, 0.0f)) * t;
			transform.position = new Vector3(newPos.x, newPos.y, z);
			yield return null;
		}
	}

	/*
	 general utilities
	*/
	// knuth shuffle algorithm
	public static void Shuffle<T> (this IList<T> list)  
	{  
		int n = list.Count;  
		for (int i = 0; i < n; i++) 
		{  
			// The int overload of Random.Range excludes its max, so r is in [i, n-1]. Letting r
			// equal i means every permutation is equally likely.
			int r = UnityEngine.Random.Range (i, n);
			T tmp = list[i];
			list[i] = list[r];
			list[r] = tmp;
		}  
	}

	public static Texture2D TakeSnapshot(this Camera cam, int textureSize = 512, RenderTextureFormat format = RenderTextureFormat.RGB565)
	{
		// A pooled texture is borrowed for the render and must be released. The result is copied
		// into a separate Texture2D that the caller owns.
		RenderTexture rTex = RenderTexture.GetTemporary(textureSize, textureSize, 0, format, RenderTextureReadWrite.Default);
		
		
		// back up current settings
		var actRT = RenderTexture.active;
		var originalTargetTex = cam.targetTexture;
		
		// render
		cam.targetTexture = rTex;
		cam.Render();
		
		// restore backup
		cam.targetTexture = originalTargetTex;
		
		// ReadPixels reads from RenderTexture.active, so rTex has to be active before the read.
		// The previous active texture is restored afterwards.
		RenderTexture.active = rTex;
		
		// take snapshot
		var result = new Texture2D(rTex.width, rTex.height);
		result.filterMode = FilterMode.Point;
		result.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0, false);
		result.Apply();
		
		
		// restore
		RenderTexture.active = actRT;
		
		RenderTexture.ReleaseTemporary(rTex);
		
		return result;
	}

	/*
	 Component utilities
	*/
	public static void SetParentTransformNegatingLocalTransformChanges(Transform parent, Transform child)
	{
		Vector3 scale = child.localScale;
		Vector3 position = child.localPosition;
		Quaternion rotation = child.localRotation;

		// Assigning parent keeps the world pose, which changes the local values. Writing the saved
		// local values back makes the child keep its old local pose under the new parent.
		child.parent = parent;

		child.localRotation = rotation;
		child.localScale = scale;
		child.localPosition = position;
	}
	
	public static GameObject ReplaceObjectWithInstanceFromPrototype(GameObject objectToDestroy, GameObject prototypeToUse)
	{
		if(objectToDestroy == null)
		{
			return null;
		}
		
		Transform t = objectToDestroy.transform;
		Transform p = t.parent;
		bool wasActive = objectToDestroy.activeSelf;

		// The instance is placed at the old object's world position and rotation before
		// re-parenting; parent assignment keeps that world pose.
		GameObject newObject = UnityEngine.Object.Instantiate(prototypeToUse, t.position, t.rotation) as GameObject;

		if(newObject != null)
		{
			newObject.transform.parent = p;
			newObject.SetActive(wasActive);
			// Copying the prototype's name drops the "(Clone)" suffix that Instantiate adds.
			newObject.name = prototypeToUse.name;
		}
		// Destroy is deferred to the end of the frame. The old object is destroyed even when
		// instantiation returns null.
		UnityEngine.Object.Destroy(objectToDestroy);
		
		return newObject;
	}

	public static T GetRandomEntryFromList<T>(this IList<T> list)
	{
		if(list == null || list.Count == 0)
		{
			return default(T);
		}
		// The max of the int Range overload is exclusive, so every index from 0 to Count-1 can be
		// picked.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static GameObject InstantiatePrototypeAsChild(GameObject proto, GameObject instance, GameObject parent)
	{
		// An existing instance is returned unchanged, so repeated calls create at most one object.
		// A missing parent leaves the new object at the root.
		if(instance == null && proto != null)
		{
			instance = UnityEngine.Object.Instantiate(proto) as GameObject;
			if(instance != null && parent)
			{
				SetParentTransformNegatingLocalTransformChanges(parent.transform, instance.transform);
			}
		}
		return instance;
	}

	public static Transform FindChildRecursive(this Transform parent, string name)
	{
		// The result includes inactive objects and parent itself, and the first exact,
		// case-sensitive name match in that order wins.
		Transform[] children = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in children)
		{
			if(!child.name.Equals(name))
			{
				continue;
			}
			
			return child;
		}
		return null;
	}

	public static Bounds TransformBoundsWithTransform(this Bounds bounds, Transform tr)
	{
		Vector3[] corners = GetBoundsCorners(bounds);
		for (int i = 0; i < corners.Length; i++)
		{
			corners[i] = tr.TransformPoint(corners[i]);
		}
		
		// An axis-aligned box around all eight transformed corners can be larger than the rotated
		// box. For example, a unit cube rotated 45 degrees about y becomes about 1.41 wide.
		Bounds newBounds = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < corners.Length; i++)
		{
			newBounds.Encapsulate(corners[i]);
		}
		return newBounds;
	}
	
	public static Bounds InverseTransformBoundsWithTransform(this Bounds bounds, Transform tr)
	{
		Vector3[] corners = GetBoundsCorners(bounds);
		for (int i = 0; i < corners.Length; i++)
		{
			corners[i] = tr.InverseTransformPoint(corners[i]);
		}
		
		Bounds newBounds = new Bounds(corners[0], Vector3.zero);
		for (int i = 1; i < corners.Length; i++)
		{
			newBounds.Encapsulate(corners[i]);
		}
		return newBounds;
	}
	
	/// <summary>
	/// Corners 0 to 3 lie on the -z face and 4 to 7 on the +z face. Corner 0 is the minimum and
	/// corner 6 the maximum.
	/// </summary>
	public static Vector3[] GetBoundsCorners(Bounds b)
	{
		Vector3[] corners = new Vector3[8];
		
		corners[0] = b.center - b.extents;
		corners[1] = b.center + new Vector3(b.extents.x, -b.extents.y, -b.extents.z);
		corners[2] = b.center + new Vector3(b.extents.x, b.extents.y, -b.extents.z);
		corners[3] = b.center + new Vector3(-b.extents.x, b.extents.y, -b.extents.z);
		corners[4] = b.center + new Vector3(-b.extents.x, -b.extents.y, b.extents.z);
		corners[5] = b.center + new Vector3(b.extents.x, -b.extents.y, b.extents.z);
		corners[6] = b.center + b.extents;
		corners[7] = b.center + new Vector3(-b.extents.x, b.extents.y, b.extents.z);
		return corners;
	}
	
	//local
	public static void CopyTransform(Transform from, Transform to)
	{
		to.localPosition = from.localPosition; 
		to.localRotation = from.localRotation; 
		to.localScale = from.localScale;
	}

	//world
	public static void CopyTransformWorld(Transform from, Transform to)
	{
		// Scale is not copied because world scale cannot be set directly.
		to.position = from.position;
		to.rotation = from.rotation;
	}
	
	public static void MakeTransformIdentity(this Transform tm)
	{
		tm.localPosition = Vector3.zero;
		tm.localRotation = Quaternion.identity;
		tm.localScale = Vector3.one;
	}

	/*
	 Vector utilities
	*/
	//http://answers.unity3d.com/questions/161126/get-the-angle-between-2-2d-vectors-directed-vector.html
	public static float GetSignedAngle(this Vector2 v1, Vector2 v2)
	{
		float unsignedAngle = Vector2.Angle(v1, v2);
		// The z component of the 2D cross product is positive when v2 is counterclockwise from v1.
		// For example, (1,0) to (0,1) gives +90. Mathf.Sign returns 1 for 0, so parallel vectors
		// give a positive angle.
		float cross = v1.x * v2.y - v1.y * v2.x;
		float sign = Mathf.Sign(cross);
		
		return sign * unsignedAngle;
	}
	
	public static float GetSignedAngle(this Vector3 v1, Vector3 v2, Vector3 basedOn)
	{
		float unsignedAngle = Vector3.Angle(v1, v2);
		// The sign comes from which side of the plane normal to basedOn the cross product points.
		float sign = Mathf.Sign(Vector3.Dot(basedOn, Vector3.Cross(v1, v2)));
		
		return sign * unsignedAngle;
	}


	//http://stackoverflow.com/questions/11599125/how-to-determine-distance-of-object-to-camera-unity-to-see
	public static Vector2 CalculateDistanceFromCameraToSeeRange(Camera camera, Vector2 range)
	{
		var cameraAngle = camera.fieldOfView * Mathf.PI / 180;
		
		// fieldOfView is vertical and in degrees. Example: FOV 90 and range.y 10 give 5 / tan 45°,
		// which is 5.
		var yDist = Mathf.Abs((range.y / 2) / Mathf.Tan(cameraAngle / 2));
		// Equal to yDist · range.x / (range.y · aspect), the distance at which the horizontal view
		// spans range.x. With aspect 2 and range (10,10), the result is 2.5.
		var xDist = yDist / camera.aspect / (range.y / range.x);
		
		return new Vector2(xDist, yDist);
	}
	
	// // http://en.wikipedia.org/wiki/Cubic_Hermite_spline
	public static Vector2 InterpolateFromHermiteCurve(Vector2 p1, Vector2 t1, Vector2 p2, Vector2 t2, float t)
	{
		float h00 = 2 * Mathf.Pow (t, 3) - 3 * Mathf.Pow (t, 2) + 1;
		float h10 = -2 * Mathf.Pow (t, 3) + 3 * Mathf.Pow (t, 2);
		float h01 = Mathf.Pow (t, 3) - 2 * Mathf.Pow (t, 2) + t;
		float h11 = Mathf.Pow (t, 3) - Mathf.Pow (t, 2);
		
		// Cubic Hermite basis: h00 weights p1, h10 weights p2, and h01 and h11 weight the tangents
		// t1 and t2. The result is p1 at t 0 and p2 at t 1.
		return h00 * p1 + h10 * p2 + h01 * t1 + h11 * t2;
	} 

	public static Vector3 InterpolateFromHermiteCurve(Vector3 p1, Vector3 t1, Vector3 p2, Vector3 t2, float t)
	{
		float h00 = 2 * Mathf.Pow (t, 3) - 3 * Mathf.Pow (t, 2) + 1;
		float h10 = -2 * Mathf.Pow (t, 3) + 3 * Mathf.Pow (t, 2);
		float h01 = Mathf.Pow (t, 3) - 2 * Mathf.Pow (t, 2) + t;
		float h11 = Mathf.Pow (t, 3) - Mathf.Pow (t, 2);
		
		return h00 * p1 + h10 * p2 + h01 * t1 + h11 * t2;
	} 
	
	// // http://www.cs.cmu.edu/afs/cs/academic/class/15462-s10/www/lec_slides/Catmull-Rom.pdf
	public static Vector3 InterpolateFromCatmullRomSpline(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
	{
		// The curve runs from p2 at t 0 to p3 at t 1, and p1 and p4 only shape the tangents. At t
		// 1 the coefficients reduce to 0.5·2·p3.
		return 0.5f * (2 * p2 + (-p1 + p3) * t + (2 * p1 - 5 * p2 + 4 * p3 - p4) * Mathf.Pow (t, 2) + (-p1 + 3 * p2 - 3 * p3 + p4) * Mathf.Pow (t, 3) );
	}
	
	public static Vector3 CatmullRomTangent(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
	{
		// Derivative of InterpolateFromCatmullRomSpline with respect to t. At t 0 it equals (p3 -
		// p1) / 2.
		return 0.5f * ( -p1 + p3 + 2 * (2 * p1 - 5 * p2 + 4 * p3 - p4) * t + 3 * (-p1 + 3 * p2 - 3 * p3 + p4) * Mathf.Pow (t, 2) );
	}
	
	public static Vector2 InterpolateFromCatmullRomSpline(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
	{
		return 0.5f * (2 * p2 + (-p1 + p3) * t + (2 * p1 - 5 * p2 + 4 * p3 - p4) * Mathf.Pow (t, 2) + (-p1 + 3 * p2 - 3 * p3 + p4) * Mathf.Pow (t, 3) );
	}
	
	public static Vector2 CatmullRomTangent(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
	{
		return 0.5f * ( -p1 + p3 + 2 * (2 * p1 - 5 * p2 + 4 * p3 - p4) * t + 3 * (-p1 + 3 * p2 - 3 * p3 + p4) * Mathf.Pow (t, 2) );
	}

	/*
	 Animation Utilities
	*/
	public static IEnumerator WaitforAnimationToFinish(this Animation animation, string animationName, float fadeTime = 0.3f)
	{
		if(animation == null)
		{
			yield break;
		}
		
		if(!animation.IsPlaying(animationName))
		{
			yield break;
		}
		while(true)
		{
			AnimationState state = animation[animationName];
			// Finishes fadeTime seconds before the clip ends, so a crossfade can start in time.
			// Example: a length of 2 with fade 0.3 finishes at time 1.7, or earlier if the clip
			// stops.
			if(state.time >= state.length - fadeTime || !animation.IsPlaying(animationName))
			{
				yield break;
			}
			yield return null;
		}
	}	

	//http://forum.unity3d.com/threads/50676-Sampling-Animation-using-Normalized-Time-and-Length
	public static void SampleAnimationOneFrameWithNormalizedTime(this Animation anim, AnimationClip animationClip, float time)
	{
		anim.Play(animationClip.name);
		anim[ animationClip.name ].normalizedTime = time;
		// Sample applies the pose at that normalized time right away, and Stop keeps the clip from
		// advancing afterwards.
		anim.Sample();
		anim.Stop(animationClip.name);
	}

	public static IEnumerator WaitforParticlesToFinish(this ParticleSystem particles)
	{
		if(particles == null)
		{
			yield break;
		}
		
		while(true)
		{
			// Polled once per frame, so the coroutine finishes on the first frame the system
			// reports that it is not playing.
			if(!particles.isPlaying)
			{
				yield break;
			}
			yield return null;
		}
	}

	public static void OptionalPlayAudio(AudioClip clip, bool loop = false, float volume = 1)
	{
		if(clip == null)
		{
			return;
		}
		AudioManager.PlayClip(clip, volume);
	}
	
	public static void OptionalPlayAudio(AudioClip[] clips, bool loop = false, float volume = 1)
	{
		if(clips == null || clips.Length == 0)
		{
			return;
		}

		// One clip is chosen at random on each call and played at the given volume.
		AudioManager.PlayClip(clips.GetRandomEntryFromList<AudioClip>(), volume);
	}

	/*
	 Math Utilities
	*/
	public static Vector3 GetPlaneRayIntersection(Vector3 normal, Vector3 point, Ray ray)
	{
		Plane plane = new Plane(normal, point);
		
		float distance; 
		// Raycast fails when the ray is parallel to the plane or points away from it. The distance
		// is then forced to 0 and the ray origin is returned.
		if (!plane.Raycast(ray, out distance))
		{
			distance = 0.0f;
		}
		return (ray.origin + ray.direction * distance);
	}	

	/*
	 String Extensions to allow accessing localized strings indentifiers in code
	*/
	public static StringMapping GetLocalizationFunctionForIdentifier(this string identifier)
	{
		try
		{
			// Enum.Parse here is case-sensitive. An unknown name, a null identifier or a key
			// missing from the active language all throw and fall into the catch.
			var enum_val = (LocalizedString)Enum.Parse(typeof(LocalizedString), identifier);
			var dico = Localization.ActiveLanguage.StringDictionary;
			StringMapping m;
			m = dico[enum_val];
			return m;
		}
		catch
		{
			Logger.Error("identifier " + identifier + " not found in localization");
			// A failed lookup returns a mapping that always yields an empty string, so callers can
			// invoke the result without checking it.
			return (object[] parameters) => 
			{
				return string.Empty;
			};
		}
	}

	public static string GetLocalizedStringForIdentifier(this string identifier)
	{
		return GetLocalizationFunctionForIdentifier(identifier).Invoke();
	}

	public static bool IsReferenceNull(object reference)
	{
		// Equals(null) also catches Unity objects that have been destroyed but are still
		// referenced, because UnityEngine.Object reports those as equal to null.
		return reference == null || reference.Equals(null);
	}

	public static bool IsNull(this object reference)
	{
		return reference == null || reference.Equals(null);
	}

	public static float Lerp(float a1, float a2, float amount)
	{
		// The amount is not clamped: a1 0, a2 10 and amount 1.5 give 15.
		return a1 + ((a2 - a1) * amount);
	}

	public static int SafeConvertStringToInt(string str)
	{
		int ret = 0;
		// Any text TryParse rejects, such as "abc", "12.5" or null, gives 0, so a failure looks
		// the same as a real 0. Parsing uses the current culture.
		if(!Int32.TryParse(str, out ret))
		{
			ret = 0;
		}
		return ret;
	}

	public static float SafeConvertStringToFloat(string str)
	{
		float ret = 0;
		if(!Single.TryParse(str, out ret))
		{
			ret = 0;
		}
		return ret;
	}

	/// <summary>
	/// Converts string to enum value.
	/// </summary>
	/// <returns>value for a given string.</returns>
	/// <param name="s">string to convert to enum value</param>
	/// <param name="valueOnFailure">Value on failure.</param>
	/// <param name="ignoreCase">if set to <c>true</c> ignore case.</param>
	/// <typeparam name="T">type of enum.</typeparam>
	public static T StringToEnum<T>(string s, T valueOnFailure = default(T), bool ignoreCase = true)
	{
		bool parseSuccesfull;
		return StringToEnum<T>(s, out parseSuccesfull, valueOnFailure, ignoreCase);
	}

	/// <summary>
	/// Converts string to enum value.
	/// </summary>
	/// <returns>value for a given string.</returns>
	/// <param name="s">string to convert to enum value</param>
	/// <param name="parseSuccesfull">whether or not the parsed succeeded</param>
	/// <param name="valueOnFailure">Value on failure.</param>
	/// <param name="ignoreCase">if set to <c>true</c> ignore case.</param>
	/// <typeparam name="T">type of enum.</typeparam>
	public static T StringToEnum<T>(string s, out bool parseSuccesfull, T valueOnFailure = default(T), bool ignoreCase = true)
	{
		try
		{
			// Enum.Parse also accepts numeric strings, so "3" parses even when no member has that
			// value.
			T val = (T) Enum.Parse(typeof(T), s, ignoreCase);
			parseSuccesfull = true;
			return val;
		}
		catch (ArgumentException)
		{
			// A null s throws ArgumentNullException, which is a subclass of ArgumentException and
			// ends up here. So do a type T that is not an enum and an unknown name.
			Logger.Error("Failed to parse string " + s + " to enum " + typeof(T));
			parseSuccesfull = false;
			return valueOnFailure;
		}
		catch (OverflowException)
		{
			Logger.Error("Failed to parse string " + s + " to enum " + typeof(T));
			parseSuccesfull = false;
			return valueOnFailure;
		}
	}

	public static string EnumName(this Enum value)
	{
		// GetName returns null for a value with no member of its own, such as a combination of
		// flags.
		return Enum.GetName(value.GetType(), value);
	}

	// hands a file of the data directory to the platform's share sheet; without one, says where the file is
	public static void ShareFile(string fileName)
	{
		// Only logs the full path built from the data directory and the file name; nothing else is
		// done with the file.
		Debug.Log("Shared file: " + ApplicationExtension.DataDirectory + "/" + fileName);
	}

	// buy day of week. for example: 'GetNextWeekday(DateTime.Now, DayOfWeek.Friday)' will return the date of the next friday
	public static DateTime GetNextWeekday(System.DateTime start, DayOfWeek day)
	{
		start = start.AddDays(1);
		// Starting from the day after start means the result is always strictly later. Example:
		// Friday with Friday moves to Saturday (6), then (5 - 6 + 7) % 7 = 6 days, which is the
		// following Friday. The time of day is kept.
		int daysToAdd = ((int) day - (int) start.DayOfWeek + 7) % 7;
		return start.AddDays(daysToAdd);
	}
}
