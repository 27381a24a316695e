using System;
using UnityEngine;
using System.Linq;

//! A game modifier that attaches modifier objects to player hero.
public class AttachModifiersAtHeroSpawn : IGameModifier, IOnIngameStartModifier
{
    //! modifier object id to spawn
    private string modifierToSpawn;

    private bool spawnToParent;

    //! Init
    public AttachModifiersAtHeroSpawn(string modifierName, bool spawnToParent = false)
    {
        this.modifierToSpawn = modifierName;
        this.spawnToParent = spawnToParent;
    }

    public void Setup(IngameController controller)
    {
        if (!IngameModifiersList.DoesInstanceExist)
        {
            Logger.Error("Tried to instantiate modifier " + modifierToSpawn + " but no IngameModifierList existed!");
            return;
        }

        GameObject prototype = IngameModifiersList.Instance.GetModifier(this.modifierToSpawn);
        if (prototype == null)
        {
            Logger.Error("couldn't find modifier " + modifierToSpawn + " from IngameModifierList");
            return;
        }

        GameObject newModifier = UnityEngine.Object.Instantiate(prototype) as GameObject;
        newModifier.transform.parent = spawnToParent ? controller.Player.transform.parent : controller.Player.transform;
        newModifier.transform.localPosition = Vector3.zero;
        newModifier.SetActive(true);
    }

    //! Called when player mod is started
    public void Activate()
    {
    }

    //! Called when player mod is finished
    public void Deactivate()
    {
    }
}
