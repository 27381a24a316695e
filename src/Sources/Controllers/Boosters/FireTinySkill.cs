/*
 * Surrounds the hero with pooled circling companions. Each point of incoming damage uses up one
 * companion instead of hurting the hero. When none remain, the damage mitigator removes itself.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FireTinySkill : Booster 
{
	public SwarmingCompanion protecterPrototype;

	protected List<SwarmingCompanion> currentProtectors = new List<SwarmingCompanion>();

	void OnEnable() {
		// Enabling the object sets the primary attribute to 5 × scale + bias, so with default
		// settings it spawns five protectors.
		SetAttributes(5, 0);
		Activate();
	}

	public override void Activate()
	{
		base.Activate();
		player.DamageMitigators.Add(MitigateDamage);

		InitializeProtectors(player.gameObject);
	}

	protected void InitializeProtectors(GameObject hero)
	{
		// Float bound: an attribute of 2.5 spawns three companions (i = 0, 1, 2).
		for (var i = 0; i < currentPrimaryAttribute; ++i)
		{
			var companion = ObjectPool.Get<SwarmingCompanion>(protecterPrototype);
			currentProtectors.Add(companion);
			companion.gameObject.SetActive(true);
			var tempScale = companion.transform.localScale;
			companion.transform.parent = hero.transform;
			companion.transform.localPosition = new Vector3(0,0,0);
			companion.transform.localScale = tempScale;
			
			// Phases i/attribute spread companions evenly; with 5 they start at 0, 0.2, 0.4, 0.6,
			// 0.8.
			companion.StartCirclingAroundLocalCenter(i / currentPrimaryAttribute);
		}
	}

    public override void ShowInUI(Transform node)
	{
		InitializeProtectors(node.gameObject);
	}

    public override void HideFromUI(Transform node)
	{
		foreach (var companion in currentProtectors)
		{
			GameObject.Destroy(companion.gameObject);
		}
		currentProtectors.Clear();
	}

	protected void MitigateDamage(BoostablePlayerCharacter cha, ref int damage, BattleEntity from, BattleEntity.DamageSourceType sourceType)
	{
		if (damage <= 0)
			return;
		if (currentProtectors.Count <= 0)
		{
			cha.DamageMitigators.Remove(MitigateDamage);
			return;
		}

		// Damage is reduced by one per companion lost. For example, damage 3 against 2 companions
		// lets 1 point through and removes the mitigator.
		while (damage > 0 && currentProtectors.Count > 0)
		{
			EraseProtector();
			--damage;
			if (currentProtectors.Count == 0)
			{
				cha.DamageMitigators.Remove(MitigateDamage);
				return;
			}
		}
	}

	protected void EraseProtector()
	{
		// The first companion in the list, the earliest added, is always removed first.
		var companion = currentProtectors[0];
		StartCoroutine(RemoveProtector(companion));
		currentProtectors.RemoveAt(0);
	}

	protected IEnumerator RemoveProtector(SwarmingCompanion companion)
	{
		companion.StopCircling();
		ObjectPool.Return(ref companion);
		yield break;
	}
}
