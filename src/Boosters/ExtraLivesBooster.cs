using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Booster that gives a barrier around the hero protecting against a number of hits
/// </summary>
public class ExtraLivesBooster : Booster {
    /// <summary>
    /// The prototype to spawn protectors from
    /// </summary>
    public SwarmingCompanion protecterPrototype;
    /// <summary>
    /// Currently active protectors
    /// </summary>
    protected List<SwarmingCompanion> currentProtectors = new List<SwarmingCompanion>();
    /// <summary>
    /// Starts checking for damage
    /// </summary>
    public override void Activate() {
        base.Activate();
        player.DamageMitigators.Add(MitigateDamage);
        InitializeProtectors(player.gameObject);
    }

    /// <summary>
    /// Spawsn the protector companions
    /// </summary>
    /// <param name="hero">the target that is protected</param>
    protected void InitializeProtectors(GameObject hero) {
        for (int i = 0; i < currentPrimaryAttribute; ++i) {
            SwarmingCompanion inst = ObjectPool.Get<SwarmingCompanion>(protecterPrototype, false);
            currentProtectors.Add(inst);
            inst.gameObject.SetActive(true);
            Vector3 originalScale = inst.transform.localScale;
            inst.transform.parent = hero.transform;
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = originalScale;
            inst.StartCirclingAroundLocalCenter(i / currentPrimaryAttribute);
        }
    }

    /// <summary>
    /// Spawns the visuals in UI
    /// </summary>
    public override void ShowInUI(Transform node) {
        InitializeProtectors(node.gameObject);
    }

    /// <summary>
    /// Hides the visuals from the UI
    /// </summary>
    public override void HideFromUI(Transform node) {
        foreach (SwarmingCompanion comp in currentProtectors) {
            Destroy(comp.gameObject);
        }
        currentProtectors.Clear();
    }

    /// <summary>
    /// Cancels incoming damage
    /// </summary>
    protected void MitigateDamage(BoostablePlayerCharacter cha, ref int damage, BattleEntity from, BattleEntity.DamageSourceType sourceType) {
        if (damage <= 0) { return; }

        if (currentProtectors.Count <= 0) {
            cha.DamageMitigators.Remove(MitigateDamage);
            return;
        }

        while (damage > 0 && currentProtectors.Count > 0) {
            EraseProtector();
            --damage;
            if (currentProtectors.Count == 0) {
                cha.DamageMitigators.Remove(MitigateDamage);
                return;
            }
        }
    }

    /// <summary>
    /// Removes a protector from the runtime lists and handles the deactivation
    /// </summary>
    protected void EraseProtector() {
        SwarmingCompanion companion = currentProtectors[0];
        StartCoroutine(RemoveProtector(companion));
        currentProtectors.RemoveAt(0);
    }

    /// <summary>
    /// Stops the given companion and returns it to the pool
    /// </summary>
    protected IEnumerator RemoveProtector(SwarmingCompanion companion) {
        companion.StopCircling();
        ObjectPool.Return(ref companion, false);
        yield break;
    }
}
