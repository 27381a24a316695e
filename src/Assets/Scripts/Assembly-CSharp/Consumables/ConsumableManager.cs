/*
 * Keeps a catalog of the five built-in consumables, each a Consumable carrying one or two game
 * modifiers, and tracks which types are active now. Activating a type stores either the catalog
 * entry or a caller-supplied consumable in activeConsumables and applies it through the shared
 * GameModifierController. DeactivateConsumable or Clear removes it and undoes it through the same
 * controller. The catalog is built once in the constructor, and its instances are reused on every
 * activation.
 */
using System.Collections.Generic;

public class ConsumableManager
{
    private readonly GameModifierController modifierController;
    private Dictionary<ConsumablesStorage.ConsumableType, Consumable> consumables = new Dictionary<ConsumablesStorage.ConsumableType, Consumable>();
    private readonly Dictionary<ConsumablesStorage.ConsumableType, Consumable> activeConsumables = new Dictionary<ConsumablesStorage.ConsumableType, Consumable>();

    public ConsumableManager(GameModifierController modifierController)
    {
        this.modifierController = modifierController;
        Initialize();
    }

    private void Initialize()
    {
        Consumable cardBoost = new Consumable().AddModifier<IBoosterModifier>(new BoostCardsLevelModifier(1));
        consumables.Add(ConsumablesStorage.ConsumableType.CardBoost, cardBoost);

        Consumable magnetBoost = new Consumable().AddModifier<IPowerupModifier>(new RemovePowerupModifier(ConsumableDefinitions.MagnetBoostDisabledPowerupFliers)).AddModifier<IOnIngameStartModifier>(new AttachModifiersAtHeroSpawn("persistent_magnet", false));
        consumables.Add(ConsumablesStorage.ConsumableType.MagnetBoost, magnetBoost);

        Consumable powerupBoost = new Consumable().AddModifier<IOnIngameStartModifier>(new ExtendPowerupDurationAndFrequency(0.5f, 2f));
        consumables.Add(ConsumablesStorage.ConsumableType.PowerupBoost, powerupBoost);

        Consumable dashBoost = new Consumable().AddModifier<IOnIngameStartModifier>(new AttachModifiersAtHeroSpawn("start_dash", true));
        consumables.Add(ConsumablesStorage.ConsumableType.DashBoost, dashBoost);

        Consumable missionBoost = new Consumable().AddModifier<IMissionModifier>(new DecreaseMissionRequirementModifier(0.5f));
        consumables.Add(ConsumablesStorage.ConsumableType.MissionBoost, missionBoost);
    }

    public IEnumerable<ConsumablesStorage.ConsumableType> GetAllActiveConsumables()
    {
        return activeConsumables.Keys;
    }

    public bool IsConsumableActive(ConsumablesStorage.ConsumableType type)
    {
        return activeConsumables.ContainsKey(type);
    }

    public void ActivateConsumable(ConsumablesStorage.ConsumableType type, Consumable custom = null)
    {
        // A type that is already active is ignored. A second call, even with a different custom
        // consumable, neither replaces the active one nor applies its modifiers twice.
        if (activeConsumables.ContainsKey(type))
        {
            return;
        }

        // A custom consumable takes precedence over the catalog entry for the same type.
        if (custom != null)
        {
            activeConsumables.Add(type, custom);
            custom.Activate(modifierController);
        } else if (consumables.ContainsKey(type))
        {
            activeConsumables.Add(type, consumables[type]);
            consumables[type].Activate(modifierController);
        } else
        {
            // A type with no catalog entry and no custom instance is only logged, and nothing
            // becomes active.
            Logger.Error("No consumable implementation available for " + type, false);
        }
    }

    public void DeactivateConsumable(ConsumablesStorage.ConsumableType type)
    {
        if (!activeConsumables.ContainsKey(type))
        {
            return;
        }

        // The entry is read before removal, so the exact instance that was activated, custom or
        // catalog, is the one that gets deactivated.
        Consumable consumable = activeConsumables[type];
        activeConsumables.Remove(type);
        consumable.Deactivate(modifierController);
    }

    public void Clear()
    {
        foreach (KeyValuePair<ConsumablesStorage.ConsumableType, Consumable> keyValuePair in activeConsumables)
        {
            keyValuePair.Value.Deactivate(modifierController);
        }
        // The dictionary is emptied after the loop because removing entries while enumerating it
        // would throw.
        activeConsumables.Clear();
    }
}
