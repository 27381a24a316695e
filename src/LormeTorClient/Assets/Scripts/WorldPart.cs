using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One platform piece of the generated world (loaded from Resources/platforms).
/// Children named after a prototype of the SpawnObjectList are spawn points: the part spawns
/// a pooled instance there when the target comes within the create distance, and frees the
/// instances again when they fall behind the target or when the part is despawned.
/// Respawnables that are built into the part are respawned with it.
/// </summary>
public class WorldPart : MonoBehaviour
{
	public MeshRenderer[] boundsRenderers;
	public float extraDestructionDelayDistance;
	public float spawnCheckInterval = 0.2f;

	// Prototype name -> how many instances of it this part needs
	public Dictionary<string, int> objectInstancesNeeded = new Dictionary<string, int>();

	public float CreateDistance { get; set; }
	public float DestroyDistance { get; set; }
	public Transform Target { get; set; }

	public float ExtraDestructionDelayDistance
	{
		get { return extraDestructionDelayDistance; }
	}

	protected bool initialized;
	protected Bounds bounds;
	protected List<Transform> spawnPoints = new List<Transform>();
	protected Respawnable[] builtInRespawnables;

	protected List<Transform> pendingSpawnPoints = new List<Transform>();
	protected List<Respawnable> spawnedObjects = new List<Respawnable>();

	public void Initialize()
	{
		if (initialized)
		{
			return;
		}

		MeshRenderer[] renderersUsed;
		bounds = gameObject.CalculateLocalBoundsFromChildren(out renderersUsed, boundsRenderers);

		objectInstancesNeeded.Clear();
		spawnPoints.Clear();
		SpawnObjectList objectList = SceneSingleton<SpawnObjectList>.Instance;
		if (objectList != null)
		{
			foreach (Transform child in GetComponentsInChildren<Transform>(true))
			{
				if (child == transform || GetPrototype(objectList, child.name) == null)
				{
					continue;
				}

				spawnPoints.Add(child);
				int count;
				objectInstancesNeeded.TryGetValue(child.name, out count);
				objectInstancesNeeded[child.name] = count + 1;
			}
		}

		builtInRespawnables = GetComponentsInChildren<Respawnable>(true);
		initialized = true;
	}

	public Bounds GetBounds()
	{
		if (!initialized)
		{
			Initialize();
		}
		return bounds;
	}

	public void Respawn()
	{
		Initialize();
		gameObject.SetActive(true);

		foreach (Respawnable respawnable in builtInRespawnables)
		{
			respawnable.gameObject.SetActive(true);
			respawnable.Respawn();
		}

		pendingSpawnPoints.Clear();
		pendingSpawnPoints.AddRange(spawnPoints);
		SpawnObjectsInRange();

		StartCoroutine(UpdateSpawnedObjects());
	}

	public void Despawn()
	{
		StopAllCoroutines();
		pendingSpawnPoints.Clear();

		var spawned = new List<Respawnable>(spawnedObjects);
		spawnedObjects.Clear();
		foreach (Respawnable obj in spawned)
		{
			FreeObject(obj);
		}

		foreach (Respawnable respawnable in builtInRespawnables)
		{
			if (respawnable.IsSpawned)
			{
				respawnable.ForceDespawn();
			}
		}

		var self = this;
		ObjectPool.Return(ref self, true);
	}

	protected IEnumerator UpdateSpawnedObjects()
	{
		while (true)
		{
			yield return new WaitForSeconds(spawnCheckInterval);

			SpawnObjectsInRange();
			FreeObjectsBehindTarget();
		}
	}

	protected void SpawnObjectsInRange()
	{
		SpawnObjectList objectList = SceneSingleton<SpawnObjectList>.Instance;
		if (objectList == null)
		{
			return;
		}

		for (int i = pendingSpawnPoints.Count - 1; i >= 0; i--)
		{
			Transform point = pendingSpawnPoints[i];
			// The world moves towards negative x: a point is in range when it is less than the create distance ahead
			if (Target != null && Target.position.x - point.position.x > CreateDistance)
			{
				continue;
			}

			pendingSpawnPoints.RemoveAt(i);

			Respawnable proto = GetPrototype(objectList, point.name);
			Respawnable obj = ObjectPool.Get<Respawnable>(proto, false);
			obj.transform.parent = point;
			obj.transform.position = point.position;
			obj.transform.rotation = point.rotation;
			obj.DespawnListeners -= SpawnedObjectDespawned;
			obj.DespawnListeners += SpawnedObjectDespawned;
			spawnedObjects.Add(obj);
			obj.Respawn();
		}
	}

	protected void FreeObjectsBehindTarget()
	{
		if (Target == null)
		{
			return;
		}

		for (int i = spawnedObjects.Count - 1; i >= 0; i--)
		{
			Respawnable obj = spawnedObjects[i];
			if (obj == null || obj.transform.position.x - Target.position.x > DestroyDistance + extraDestructionDelayDistance)
			{
				spawnedObjects.RemoveAt(i);
				FreeObject(obj);
			}
		}
	}

	protected void SpawnedObjectDespawned(Respawnable obj)
	{
		if (spawnedObjects.Remove(obj))
		{
			FreeObject(obj);
		}
	}

	protected void FreeObject(Respawnable obj)
	{
		if (obj == null)
		{
			return;
		}

		obj.DespawnListeners -= SpawnedObjectDespawned;
		if (obj.IsSpawned)
		{
			obj.ForceDespawn();
		}
		ObjectPool.Return(ref obj, true);
	}

	protected static Respawnable GetPrototype(SpawnObjectList objectList, string prototypeName)
	{
		GameObject proto = objectList.GetPrototype(prototypeName);
		return proto != null ? proto.GetComponent<Respawnable>() : null;
	}
}
