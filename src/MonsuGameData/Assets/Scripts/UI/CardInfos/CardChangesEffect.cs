/*
 * Plays the particle and animation effect shown over a card when it is upgraded or newly received.
 * A caller runs UpgradeSequence or NewSequence as a coroutine. Each one first calls Initialize to
 * place this object over the card entry, then DoParticlesSequence plays a "before" particle system
 * chosen by card type, waits for the shared waitForAnimation clip to stop, and starts the matching
 * "after" particles. Each sequence ends by deactivating the object, and because Initialize set
 * destroyAtDisable, OnDisable then destroys it.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.Monsu.Analytics;


public class CardChangesEffect : MonoBehaviour
{
    public ParticleSystem beforeAnimationParticlesUseless;
    public ParticleSystem beforeAnimationParticlesCommon;
    public ParticleSystem beforeAnimationParticlesRare;
    public ParticleSystem beforeAnimationParticlesEpic;
    public ParticleSystem beforeAnimationParticlesLegendary;
    public ParticleSystem beforeAnimationParticlesUltimate;

    public ParticleSystem afterAnimationParticlesUseless;
    public ParticleSystem afterAnimationParticlesCommon;
    public ParticleSystem afterAnimationParticlesRare;
    public ParticleSystem afterAnimationParticlesEpic;
    public ParticleSystem afterAnimationParticlesLegendary;
    public ParticleSystem afterAnimationParticlesUltimate;

    public Animation waitForAnimation;
    public GameObject dimLayer;
    public GameObject visualsOnLevelup;
    public GameObject visualsOnMaxLevel;

    public AudioClip upgradeExplosionAudio;

    /// <summary>
    /// Set only by Initialize, so an effect object that never ran a sequence is not destroyed when
    /// it is disabled.
    /// </summary>
    protected bool destroyAtDisable = false;
    /// <summary>
    /// Keeps OnDisable from requesting Destroy more than once.
    /// </summary>
    protected bool isBeingDestroyed = false;

    /// <summary>
    /// Copies the entry's parent, local position and local scale so the effect sits over that card
    /// in the same layout space; both sequences call this before anything else.
    /// </summary>
    protected void Initialize(CardUIEntry entry)
    {
        destroyAtDisable = true;
        gameObject.SetActive(true);
        transform.parent = entry.transform.parent;
        transform.localPosition = entry.transform.localPosition;
        transform.localScale = entry.transform.localScale;
    }

    public IEnumerator UpgradeSequence(CardUIEntry entry)
    {
        Initialize (entry);

        CardDefinition def = entry.Info.Definition;


        // The uncapped level is compared with the cap. With max 5: uncapped 6 shows the max-level
        // visuals and reports analytics, 5 shows the level-up visuals with no star animation, and
        // 4 shows the level-up visuals and then AnimateLastStar.
        int max = GameState.Instance.GetCardsMaxLevel();

        int curr = GameState.Instance.GetUncappedCardLevel(def.ID);

		// Useless cards always get the level-up visuals, whatever their level.
		if (def.Type != CardDefinition.CardType.Useless) 
		{
			GameObject go = (curr > max) ? visualsOnMaxLevel : visualsOnLevelup;
			go.SetActive (true);
		} 
		else 
		{
			visualsOnLevelup.SetActive(true);
		}
			

		
        if (curr > max)
        {
            // Player received a useless card
            MonsuAnalytics.Instance.PlayerReceivedUselessCard();
        }

        dimLayer.SetActive(true);
        // Resumes once the before-particles phase ends; the after-particles are still playing at
        // that point.
        yield return StartCoroutine(DoParticlesSequence(entry));
        UtilityFunctions.OptionalPlayAudio(upgradeExplosionAudio, false, 1f);

        // The last-star animation runs only while the card is still below the cap.
        if (curr < max 
			&& def.Type != CardDefinition.CardType.Useless)
        {
            yield return StartCoroutine(entry.Info.AnimateLastStar());
        }

        // Deactivating triggers OnDisable, which destroys this object because Initialize set
        // destroyAtDisable.
        gameObject.SetActive(false);
    }

    public IEnumerator NewSequence(CardUIEntry entry)
    {
        Initialize (entry);
        yield return StartCoroutine(DoParticlesSequence(entry));

        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// FireHero reuses the Ultimate particle systems in both switches.
    /// </summary>
    protected IEnumerator DoParticlesSequence(CardUIEntry entry)
    {
        CardDefinition.CardType type = entry.Info.Definition.Type;
        
        ParticleSystem vis = null;
        switch (type)
        {
            case CardDefinition.CardType.Useless:
                vis = beforeAnimationParticlesUseless;
                break;
            case CardDefinition.CardType.Common:
                vis = beforeAnimationParticlesCommon;
                break;
            case CardDefinition.CardType.Rare:
                vis = beforeAnimationParticlesRare;
                break;
            case CardDefinition.CardType.Epic:
                vis = beforeAnimationParticlesEpic;
                break;
            case CardDefinition.CardType.Legendary:
                vis = beforeAnimationParticlesLegendary;
                break;
            case CardDefinition.CardType.Ultimate:
                vis = beforeAnimationParticlesUltimate;
                break;
            case CardDefinition.CardType.FireHero:
                vis = beforeAnimationParticlesUltimate;
                break;
        }

        vis.gameObject.SetActive(true);
        vis.Play();
        waitForAnimation.gameObject.SetActive(true);
        waitForAnimation.Play();
        
        // Polls once per frame, so the length of the before phase is set by waitForAnimation and
        // not by the particles.
        while(waitForAnimation.isPlaying)
        {
            yield return null;
        }

        vis.Stop();
        vis.gameObject.SetActive(false);

        switch (type)
        {
            case CardDefinition.CardType.Useless:
                vis = afterAnimationParticlesUseless;
                break;
            case CardDefinition.CardType.Common:
                vis = afterAnimationParticlesCommon;
                break;
            case CardDefinition.CardType.Rare:
                vis = afterAnimationParticlesRare;
                break;
            case CardDefinition.CardType.Epic:
                vis = afterAnimationParticlesRare;
                break;
            case CardDefinition.CardType.Legendary:
                vis = afterAnimationParticlesLegendary;
                break;
            case CardDefinition.CardType.Ultimate:
                vis = afterAnimationParticlesUltimate;
                break;
            case CardDefinition.CardType.FireHero:
                vis = afterAnimationParticlesUltimate;
                break;
        }

        vis.gameObject.SetActive(true);
        vis.Play();

        // Not yielded, so the calling sequence continues as soon as the after-particles start.
        StartCoroutine(WaitForFinish(vis));
    }

    /// <summary>
    /// Hides the particle object once UtilityFunctions reports that the system has finished.
    /// </summary>
    protected IEnumerator WaitForFinish(ParticleSystem sys)
    {
        yield return StartCoroutine(UtilityFunctions.WaitforParticlesToFinish(sys));
        sys.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        if (!destroyAtDisable || isBeingDestroyed)
            return;

        isBeingDestroyed = true;
        GameObject.Destroy(gameObject);
    }
}
