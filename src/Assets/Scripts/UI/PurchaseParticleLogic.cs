/*
 * Plays purchase feedback for each purchase type: an optional sound, then a coroutine that emits a
 * configured particle count from the matching particle systems. The systems are collected into a
 * shared list first. Currency and energy purchases also raise a game event. The per-type counts
 * come from an inspector array that Start copies into a dictionary, so a call before Start finds
 * no counts, logs an error and emits only the single primer particle per system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using JetBrains.Annotations;
using UnityEngine;

public class PurchaseParticleLogic : MonoBehaviour
{
    [Serializable]
    private class PurchaseTypeParticleCountPair
    {
        /// <summary>
        /// One inspector row: a purchase type and how many particles to emit for it after the
        /// single primer particle.
        /// </summary>
        [UsedImplicitly] public PurchaseType purchaseType;
        [UsedImplicitly] public int particleCount;
    }

    #region Particle system objects
    public ParticleSystem coinsBoughtParticles;
    public ParticleSystem gemsBoughtParticles;
    public ParticleSystem heartsBoughtParticles;
    public ParticleSystem[] consumableCardBoost;
    public ParticleSystem[] consumableMissionBoost;
    public ParticleSystem[] consumableDashBoost;
    public ParticleSystem[] consumablePowerupBoost;
    public ParticleSystem[] consumableMagnetBoost;
    #endregion

    #region Audioclips
    public AudioClip coinsPurchasedAudio;       // Plays when coins bought
    public AudioClip gemsPurchasedAudio;        // Plays when gems bought
    public AudioClip energyPurchasedAudio;       // Plays when energy bought
    public AudioClip consumableAudio;          // Plays when consumable was bought.
    #endregion

    // Holds how many particles should emit per product type.
    [SerializeField]
    [UsedImplicitly]
    private PurchaseTypeParticleCountPair[] purchaseTypeParticleCountList;
    /// <summary>
    /// Filled in Start from purchaseTypeParticleCountList. A duplicate purchaseType in that array
    /// makes Dictionary.Add throw, which stops the rest from being added.
    /// </summary>
    private readonly Dictionary<PurchaseType, int> purchaseTypeParticleCountDictionary = new Dictionary<PurchaseType, int>();

    /// <summary>
    /// Refilled on each PlayParticlesForType call and read by EmitParticles across frames.
    /// </summary>
    private readonly List<ParticleSystem> particlesToPlayOnBuy = new List<ParticleSystem>();

    private void Start()
    {
        // Clearing first leaves the dictionary holding exactly the entries of the serialized
        // array.
        purchaseTypeParticleCountDictionary.Clear();
        InitializePurchaseTypeDictionary();
    }

    private void InitializePurchaseTypeDictionary()
    {
        foreach (PurchaseTypeParticleCountPair pair in purchaseTypeParticleCountList)
        {
            purchaseTypeParticleCountDictionary.Add(pair.purchaseType, pair.particleCount);    
        }
    }
    
    /// <summary>
    /// Plays type specific particles
    /// </summary>
    /// <param name="type">product purchase type</param>
    public void PlayParticlesForType(PurchaseType type)
    {
        // Drops the systems collected for the previous purchase so only this type's systems emit.
        particlesToPlayOnBuy.Clear();

        switch (type)
        {
            // An energy purchase uses the hearts particles and raises the HeartsBought event.
            case PurchaseType.energySmall:
                UtilityFunctions.OptionalPlayAudio(energyPurchasedAudio);
                particlesToPlayOnBuy.Add(heartsBoughtParticles);
                StartCoroutine(EmitParticles(type));

                Singleton<EventController>.Instance.EventOccurred(GameEvent.HeartsBought);
                break;
            // All four gem sizes share one particle system, sound and event; only their counts
            // from the table differ.
            case PurchaseType.gemSmall:
            case PurchaseType.gemMedium:
            case PurchaseType.gemBig:
            case PurchaseType.gemHuge:
                UtilityFunctions.OptionalPlayAudio(gemsPurchasedAudio);
                particlesToPlayOnBuy.Add(gemsBoughtParticles);
                StartCoroutine(EmitParticles(type));

                Singleton<EventController>.Instance.EventOccurred(GameEvent.GemsBought);
                break;
            // Coin sizes follow the same pattern as gems, raising CoinsBought.
            case PurchaseType.coinsSmall:
            case PurchaseType.coinsMedium:
            case PurchaseType.coinsBig:
            case PurchaseType.coinsHuge:
                UtilityFunctions.OptionalPlayAudio(coinsPurchasedAudio);
                particlesToPlayOnBuy.Add(coinsBoughtParticles);
                StartCoroutine(EmitParticles(type));

                Singleton<EventController>.Instance.EventOccurred(GameEvent.CoinsBought);
                break;
            // The single and triple card boosts play the same systems; how much is emitted depends
            // on each type's own table entry. Consumable purchases raise no game event here.
            case PurchaseType.cardBoostConsumable1:
                // play particle effect for CardBoost item
                foreach (ParticleSystem particle in consumableCardBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.cardBoostConsumable3:
                // play particle effect for CardBoost item
                foreach (ParticleSystem particle in consumableCardBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                StartCoroutine(EmitParticles(type));
                break;
            // Dash, magnet, mission and powerup boosts each use their own array, and the 1 and 3
            // variants of each share it.
            case PurchaseType.dashBoostConsumable1:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableDashBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.dashBoostConsumable3:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableDashBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.magnetBoostConsumable1:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableMagnetBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.magnetBoostConsumable3:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableMagnetBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.missionBoostConsumable1:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableMissionBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.missionBoostConsumable3:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumableMissionBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.powerupBoostConsumable1:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumablePowerupBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            case PurchaseType.powerupBoostConsumable3:
                UtilityFunctions.OptionalPlayAudio(consumableAudio);
                foreach (ParticleSystem particle in consumablePowerupBoost)
                {
                    particlesToPlayOnBuy.Add(particle);
                }
                StartCoroutine(EmitParticles(type));
                break;
            // Any type not listed plays nothing and leaves the list empty.
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the configured count. When the type has no entry, it logs an error through analytics
    /// and returns 0, because TryGetValue sets the out value to its default.
    /// </summary>
    private int GetParticleCountWithPurchaseType(PurchaseType type)
    {
        int particleCount;
        if (!purchaseTypeParticleCountDictionary.TryGetValue(type, out particleCount))
        {
            SceneSingleton<MonsuAnalytics>.Instance.LogError(
                "Particles not found in purchaseTypeParticleCountList for PurchaseType: " + type,
                Boomlagoon.Analytics.Event.Interface.ErrorSeverity.Error);
        }

        return particleCount;
    }
    
    /// <summary>
    /// Handles the collected systems one after another: each emits one particle, waits for the end
    /// of the frame, then emits the configured count before the next system starts.
    /// </summary>
    private IEnumerator EmitParticles(PurchaseType type)
    {
        var particleCount = GetParticleCountWithPurchaseType(type);
        foreach (ParticleSystem particle in particlesToPlayOnBuy)
        {
            // The primer particle comes before the wait. For example, a count of 20 gives 21
            // particles per system.
            particle.Emit(1);
            yield return new WaitForEndOfFrame();
            particle.Emit(particleCount);
        }
    }
}
