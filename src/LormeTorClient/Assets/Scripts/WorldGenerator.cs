/*
 * Streams a level made of pooled WorldPart pieces along the generator's local x axis. New pieces
 * are added at the negative-x end, ahead of a target, and pieces the target has left behind are
 * despawned. StartWorldGenerator picks one random section per configured list and then adds
 * alternating extra sections. It trims the part lists, pre-warms object pools, places the optional
 * starting part and starts a coroutine that repeatedly destroys passed parts and then creates new
 * ones. Parts are taken in a shuffled order from the current section. UseNextPartsList advances to
 * the next section when the IngameController starts a speed-up transition, and listeners hear of
 * every part added or removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldGenerator : MonoBehaviour
{
	/// <summary>
	/// Holds the candidate sections for one stage; SelectWorldSections picks one entry from each of
	/// these lists.
	/// </summary>
	[System.Serializable]
	public class WorldSectionDefinitionsList
	{
		public WorldSectionDefinition[] worldSectionLists;
	}
	
	[System.Serializable]
	public class WorldSectionDefinition
	{
		public Theme theme;
		/// <summary>
		/// Names are loaded from Resources under "platforms/" and passed by name to ObjectPool.Get;
		/// Pregenerate may replace this array with a trimmed random subset.
		/// </summary>
		public string[] parts;
	}
	
	[System.Serializable]
	public class ExtraPlatformsDefinition
	{
		/// <summary>
		/// Pregenerate picks one name at random from each entry.
		/// </summary>
		public string[] parts;
	}
	
	public Transform target;
	public WorldPart startingPart;
	
	public WorldSectionDefinitionsList[] worldSectionDefinitionLists;
	public ExtraPlatformsDefinition[] feverParts;
	
	/// <summary>
	/// Applies to every selected section except the last: longer part lists are cut to this many
	/// randomly chosen entries.
	/// </summary>
	public int limitForPartsPerTheme = 5;
	public float createDistance = 40.0f;
	public float destroyDistance = 40.0f;
	/// <summary>
	/// Used only while no part exists: the first part's max x is placed this far past the target in
	/// positive x.
	/// </summary>
	public float startingDistance = 40.0f;
	public float worldGenerationCheckTime = 1.0f;
	
	/// <summary>
	/// Supplies y and z for every placed part; x is always overwritten when the part is chained.
	/// </summary>
	public Vector3 identityPosition = Vector3.zero;
	/// <summary>
	/// Added after alignment, so its x opens a gap or an overlap between neighbouring parts.
	/// </summary>
	public Vector3 offsetBetweenWorldParts = Vector3.zero;
	
	/// <summary>
	/// Extra sections appended after the per-list picks, alternating between the last two lists.
	/// </summary>
	public int ExtraEndGameSetCount = 50;
	
	/// <summary>
	/// Index into SelectedParts; AddFeverPart also uses it, clamped, to choose a fever list.
	/// </summary>
	protected int currentWorldPartSetIndex;
	/// <summary>
	/// Cursor into indicesList; it wraps, so the same shuffled order repeats.
	/// </summary>
	protected int nextIndicesListIndex;
	
	protected bool initialized = false;
	
	/// <summary>
	/// Ordered oldest first: index 0 is the next to be passed, and the last entry sits at the world
	/// end.
	/// </summary>
	protected List<WorldPart> currentParts = new List<WorldPart>();
	protected List<WorldPart[]> currentFeverParts = new List<WorldPart[]>();
	protected List<int> indicesList = new List<int>();
	
	/// <summary>
	/// Prefab names already pregenerated; reset by Pregenerate and checked by GetNextPart.
	/// </summary>
	private HashSet<string> alreadyGeneratedNames = new HashSet<string>();
	
	public delegate void WorldPartAdded(WorldPart part);
	
	public delegate void WorldPartRemoved(WorldPart part);
	
	public event WorldPartAdded WorldPartAddedListeners;
	
	public event WorldPartRemoved WorldPartRemovedListeners;
	/// <summary>
	/// Per object key, the highest count pregenerated so far, kept across calls so existing
	/// instances are not created again.
	/// </summary>
	private Dictionary<string, int> objectNeedPreGenerate = new Dictionary<string, int>();
	
	public List<WorldSectionDefinition> SelectedParts {get; set;}
	/// <summary>
	/// Runtime copies set by Initialize and handed to each new part.
	/// </summary>
	public float CreateDistance {get; set;}
	public float DestroyDistance {get; set;}
	
	
	public void AddFeverPart()
	{
		// Clamps to the last fever list, e.g. section index 4 with three fever lists uses list 2;
		// Pregenerate must have filled currentFeverParts first.
		int safeIndex = Mathf.Min(currentWorldPartSetIndex, this.currentFeverParts.Count - 1);
		// The fever part is appended at the world end directly, bypassing the shuffled section
		// order.
		AddNextPart(ObjectPool.Get<WorldPart>(UtilityFunctions.GetRandomEntryFromList(currentFeverParts[safeIndex]), false));
	}
	
	public void UseNextPartsList()
	{

		// Stays on the final section once reached; indices are rebuilt anyway, so the order is
		// reshuffled even without a theme change.
		int nextIndex = Mathf.Min(currentWorldPartSetIndex + 1, SelectedParts.Count - 1);
		
		bool hadThemeSwitch = nextIndex != currentWorldPartSetIndex;
		
		currentWorldPartSetIndex = nextIndex;
		
		GenerateIndices();

		if (hadThemeSwitch) {
			SceneSingletonRequireExisting<IngameController>.Instance.TransitionToTheme (SelectedParts [currentWorldPartSetIndex].theme, true);
		}
	}
	
	public void Initialize()
	{
		if (initialized)
		{
			return;
		}
		
		CreateDistance = createDistance;
		DestroyDistance = destroyDistance;
		
		initialized = true;
	}
	/// <summary>
	/// Sections must exist before Pregenerate trims them and before GetNextPart runs, and the
	/// starting part goes in before the coroutine so the first pass chains after it.
	/// </summary>
	public  void StartWorldGenerator() {
		if (!initialized) {
			Initialize();
		}

		SelectWorldSections();

		Pregenerate();
		
		if (startingPart != null) {
			AddNextPart(ObjectPool.Get<WorldPart>(startingPart, false));
		}

		StartCoroutine(GenerateWorld(worldGenerationCheckTime));
		
		SceneSingletonRequireExisting<IngameController>.Instance.TransitionToTheme (SelectedParts [currentWorldPartSetIndex].theme, false);
		// Removing before adding keeps a single subscription if this runs again; removing an
		// absent handler does nothing.
		SceneSingletonRequireExisting<IngameController>.Instance.SpeedUpTransitionStartedListeners -= UseNextPartsList;
		SceneSingletonRequireExisting<IngameController>.Instance.SpeedUpTransitionStartedListeners += UseNextPartsList;
	}

	protected void SelectWorldSections()
	{
		SelectedParts = new List<WorldSectionDefinition>(this.worldSectionDefinitionLists.Length + ExtraEndGameSetCount);
		foreach (var list in this.worldSectionDefinitionLists)
		{
			SelectedParts.Add(UtilityFunctions.GetRandomEntryFromList(list.worldSectionLists)); // Pick a random theme for each
		}
		
		var lastIndex = this.worldSectionDefinitionLists.Length - 1;
		// Odd i uses lastIndex - 1 and even i uses lastIndex; with three lists the extras
		// alternate list 1, list 2, list 1, and so on. At least two lists are needed when the
		// count is positive.
		for (var i = 1; i <= ExtraEndGameSetCount; i++)
		{
			var moduloResult = i % 2;
			SelectedParts.Add(UtilityFunctions.GetRandomEntryFromList(this.worldSectionDefinitionLists[lastIndex - moduloResult].worldSectionLists));
		}
	}

	protected void Pregenerate(int count = 1)
	{
		alreadyGeneratedNames = new HashSet<string>();
		var neededObjects = new Dictionary<string, int>();

		List<string> allPlatforms = new List<string>();
		// Limiting the amount of platforms a world theme uses
		for (int index = 0; index < SelectedParts.Count; index++) {
			var platforms = SelectedParts [index].parts;

			// Skipping the last
			if (index < SelectedParts.Count - 1 && platforms.Length > this.limitForPartsPerTheme) {
				// Sampling without replacement: each pick removes the chosen entry, so eight names
				// with a limit of 5 yield five different entries.
				allPlatforms.AddRange(platforms);
				// We will be using the first 5 of the randomized list to spice things up
				platforms = new string[this.limitForPartsPerTheme];
				for (int i = 0; i < this.limitForPartsPerTheme; i++) {
					int randomIndex = UnityEngine.Random.Range (0, allPlatforms.Count);
					platforms [i] = allPlatforms [randomIndex];
					allPlatforms.RemoveAt (randomIndex);
				}
				allPlatforms.Clear ();
				SelectedParts [index].parts = platforms;
			}
		}

		// Only the starting and fever prefabs are pregenerated here; section parts are
		// pregenerated on first use in GetNextPart.
		var firstPart = startingPart;
		if (firstPart != null)
		{
			PregeneratePart(firstPart, count, neededObjects);
			alreadyGeneratedNames.Add(startingPart.name);
		}

		for (int i = 0; i < feverParts.Length; i++)
		{
			var partNames = feverParts[i].parts;
			// Each fever entry yields one random prefab in a single-element array, appended to
			// currentFeverParts.
			currentFeverParts.Add(new[]{Resources.Load<WorldPart>("platforms/" + UtilityFunctions.GetRandomEntryFromList(partNames))});
		}
	
		foreach (var fevers in currentFeverParts)
		{
			foreach (var fever in fevers)
			{
				if (this.alreadyGeneratedNames.Contains(fever.name) == true)
				{
					continue;
				}
				
				PregeneratePart(fever, 1, neededObjects);
				this.alreadyGeneratedNames.Add(fever.name);
			}
		}
		
		PregenerateNeededObjects(neededObjects);
	}

	protected void PregenerateNeededObjects(Dictionary<string, int> neededObjects)
	{
		var objectList = SceneSingleton<SpawnObjectList>.Instance;
		var forDelayedReturn = new List<Respawnable>();
		foreach (var entry in neededObjects)
		{
			// Starting at zero makes the first request generate the full amount.
			if(this.objectNeedPreGenerate.ContainsKey(entry.Key) == false)
			{
				this.objectNeedPreGenerate.Add(entry.Key, 0);
			}
			
			var entryPrototype = objectList.GetPrototype(entry.Key);
			if (entryPrototype == null)
			{
				continue;
			}
			
			var respawnable = entryPrototype.GetComponent<Respawnable>();
			if (respawnable == null)
			{
				continue;
			}
			
			int alreadyGenerated = this.objectNeedPreGenerate[entry.Key];
			
			var inNeed = entry.Value - alreadyGenerated;
			// A need below the recorded count is skipped and the record is left as it is; zero
			// passes but creates nothing.
			if (inNeed < 0)
			{
				continue;
			}

			this.objectNeedPreGenerate[entry.Key] = entry.Value;

			// Generate a bit extra
			for (int i = 0; i < inNeed * 1.2; i++)
			{
				// The loop runs while i < inNeed * 1.2, so a need of 5 creates 6 instances and a
				// need of 3 creates 4.
				var poolObject = ObjectPool.Get<Respawnable>(respawnable, false);
				// Runs each instance through one spawn and despawn before it is pooled.
				poolObject.Respawn();
				poolObject.ForceDespawn();
				forDelayedReturn.Add(poolObject); // We need to return them in separate step because we don't want to return them instantly (and reuse)
			}

			foreach (var poolableObject in forDelayedReturn)
			{
				var dummy = poolableObject;
				ObjectPool.Return(ref dummy);
			}
		}
	}

	protected void PregeneratePart(WorldPart part, int count, Dictionary<string,int> neededObjects)
	{
		var generatedObjects = new List<WorldPart>();
		// All instances are taken before any is returned.
		for (int i = 0; i < count; i++)
		{
			WorldPart newPart = ObjectPool.Get<WorldPart>(part, false);
			generatedObjects.Add(newPart);
		}

		bool first = true;
		foreach (var generatedObject in generatedObjects)
		{
			generatedObject.Initialize();
			
			if (first)
			{
				// Only the first instance's needs are read. They are merged by maximum: an
				// existing 3 against a need of 5 becomes 5, while a need of 2 leaves 3.
				foreach (var pair in generatedObject.objectInstancesNeeded)
				{
					if (!neededObjects.ContainsKey(pair.Key) || neededObjects[pair.Key] < pair.Value)
					{
						neededObjects[pair.Key] = pair.Value;
					}
				}

				first = false;
			}
			
			var dummy = generatedObject;
			ObjectPool.Return(ref dummy);
		}
	}

	protected void DestroyPassedParts()
	{
		if (this.currentParts.Count == 0)
		{
			return;
		}
		
		// Checks only the oldest part; the recursion then checks the next one, so several parts
		// can go in one call, stopping at the first that is not passed.
		WorldPart foremostPart = currentParts[0];
		Bounds bounds = foremostPart.GetBounds();
		// The part's min x in world space. Example: position 10, center 0, extents 5 gives 5; with
		// the target at -40 and DestroyDistance 40, 45 >= 40 removes it when the extra delay is 0.
		float backBound = (foremostPart.transform.position + bounds.center - bounds.extents).x;
		if (backBound - target.transform.position.x >= this.DestroyDistance + foremostPart.ExtraDestructionDelayDistance) // we are far behind us, so lets destroy the rear part
		{
			// Listeners run before Despawn, while the part is still in place.
			if (WorldPartRemovedListeners != null)
			{
				WorldPartRemovedListeners(this.currentParts[0]);
			}
			
			this.currentParts[0].Despawn();
			currentParts.RemoveAt(0);
		}
		else // No part has been passed so go out of the function
		{
			return;
		}

		DestroyPassedParts(); // Recursive call 
	}

	protected void CreateNewParts()
	{
		Vector3 targetPosition = this.transform.InverseTransformPoint(target.transform.position);

		float endX = GetCurrentWorldEndX();

		// The world grows toward negative x. Example: target at 100 with CreateDistance 40 gives a
		// threshold of 60. With no parts, the end is 100 + startingDistance, so parts are added
		// until the end reaches 60 or less.
		float threshold = targetPosition.x - CreateDistance;
		
		// Generate new World parts if needed
		for(;endX > threshold;)
		{
			WorldPart newPart = GetNextPart();
			AddNextPart(newPart);
			
			endX = GetCurrentWorldEndX();
		}
	}

	public Vector3 GetCurrentWorldEndPosition()
	{
		// Keeps the generator's y and z and replaces only x.
		var result = this.transform.position;
		result.x = GetCurrentWorldEndX();
		return result;
	}

	public WorldPart GetPartCurrentlyAtTarget()
	{
		var targetPosition = this.transform.InverseTransformPoint(target.position);
		
		foreach (WorldPart part in this.currentParts)
		{
			var localBounds = part.GetBounds();
			var worldBoundsCenter = part.transform.localPosition + localBounds.center; // We need to normalize from local to world space coordinates
			
			// Edges count as inside, and the first match in list order wins; returns null when the
			// target is outside every part.
			if (targetPosition.x > worldBoundsCenter.x + localBounds.extents.x || targetPosition.x < worldBoundsCenter.x - localBounds.extents.x)
			{
				continue;
			}

			// Return the first part that has is overlapping the target position on the x axis
			return part;
		}
		return null;
	}

	protected void GenerateIndices()
	{
		this.nextIndicesListIndex = 0;
		// Builds a shuffled permutation of 0..length-1 for the current section, e.g. three parts
		// might give [2, 0, 1].
		int length = SelectedParts[this.currentWorldPartSetIndex].parts.Length;
		
		this.indicesList.Clear();
		
		for (int i = 0; i < length; i++)
		{
			this.indicesList.Add(i);
		}
		
		UtilityFunctions.Shuffle(indicesList);
	}
	
	protected WorldPart GetNextPart()
	{
		if (indicesList.Count == 0)
		{
			GenerateIndices();
		}
		
		int currentIndex = this.indicesList[this.nextIndicesListIndex];
		// With [2, 0, 1] the parts come out 2, 0, 1, 2, 0, 1…
		this.nextIndicesListIndex = (nextIndicesListIndex + 1) % indicesList.Count;

		// Do pregeneration in the rare case that it was not done before
		if (alreadyGeneratedNames.Contains(SelectedParts[currentWorldPartSetIndex].parts[currentIndex]) == false)
		{
			// Lazily loads the prefab, pregenerates it once and marks its name so this happens
			// once per name.
			var loadedTheme = Resources.Load<WorldPart>("platforms/" + SelectedParts[currentWorldPartSetIndex].parts[currentIndex]);
			
			// Generate remaining prototypes
			var neededObjects = new Dictionary<string, int>();
			PregeneratePart(loadedTheme, 1, neededObjects);
			this.alreadyGeneratedNames.Add(loadedTheme.name);
			PregenerateNeededObjects(neededObjects);
		}
		
		return ObjectPool.Get<WorldPart>(SelectedParts[currentWorldPartSetIndex].parts[currentIndex], false);
	}

	protected float GetCurrentWorldEndX()
	{
		// Get the x axis coordinate of the back world bound.
		if (currentParts.Count > 0)
		{
			WorldPart lastGeneratedPart = currentParts[currentParts.Count - 1];
			Bounds bounds = lastGeneratedPart.GetBounds();
			// The min x of the newest part, in local space, is the current world end.
			return lastGeneratedPart.transform.localPosition.x + bounds.center.x - bounds.extents.x;
		}
		
		// For the (first part) take the target x coordinate and add the starting distance
		Vector3 localTargetPosition = this.transform.InverseTransformPoint(target.transform.position);
		return localTargetPosition.x + this.startingDistance;
	}

	protected void AddNextPart(WorldPart newPart)
	{
		// Read before appending, since afterwards it would measure the new part itself.
		var currentEnd = GetCurrentWorldEndX();
		// Keep track of the part in a list
		currentParts.Add(newPart);
		newPart.CreateDistance = CreateDistance;
		newPart.DestroyDistance = DestroyDistance;
		newPart.Target = target;
		
		// Move the part to the end of the world
		Bounds bounds = newPart.GetBounds();
		
		// A zero-width part cannot be chained, so this logs and returns before parenting, placing
		// or respawning it.
		if (bounds.size.x <= 0)
		{
			Logger.Error("part  bounds.x is less or equal to zero.");
			return;
		}
		
		// Set the parent of the instantiated object so it appears in Hierarchy view.
		newPart.transform.parent = this.transform;
		
		// trying to set it nice in the editor
		var newPos = this.identityPosition;
		// So the world starts aligned to currentEnd and continues backwards from there
		newPos.x = currentEnd - bounds.extents.x - bounds.center.x; 
		newPos += this.offsetBetweenWorldParts;
		
		// Puts the part's max x on the old end: currentEnd 0, center.x 2 and extents.x 10 give x =
		// -12 and a span from -20 to 0, before the offset is added.
		newPart.transform.localPosition = newPos;
		
		// Respawn happens only after the part is positioned.
		newPart.Respawn();
		
		if (WorldPartAddedListeners != null)
		{
			WorldPartAddedListeners(newPart);
		}
	}

	IEnumerator GenerateWorld(float t)
	{
		// The first pass runs immediately, without waiting.
		DestroyPassedParts();
		CreateNewParts();
		
		while (true)
		{
			yield return new WaitForSeconds(t);
			// After the interval, it waits for the next fixed-update step, so each check runs
			// after physics.
			yield return new WaitForFixedUpdate();
			
			DestroyPassedParts();
			CreateNewParts();
		}
	}
}
