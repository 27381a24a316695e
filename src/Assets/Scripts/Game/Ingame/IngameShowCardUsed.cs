using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the card of a booster that comes into use during a run: the run pauses, the card is
/// shown with its name for a moment, then the run goes on and the booster does its thing.
/// Cards used while one is shown wait for their turn.
/// </summary>
public class IngameShowCardUsed : MonoBehaviour
{
    public GameObject cardVisuals;
    public TextMesh cardNameText;
    public AudioClip showCardAudio;
    public float showDuration = 1.5f;

    protected readonly Queue<KeyValuePair<string, Action>> cardsToShow = new Queue<KeyValuePair<string, Action>>();
    protected bool showing;

    public void ShowCardPaused(string cardId, Action cardShown)
    {
        cardsToShow.Enqueue(new KeyValuePair<string, Action>(cardId, cardShown));

        if (!showing)
        {
            StartCoroutine(ShowCards());
        }
    }

    protected IEnumerator ShowCards()
    {
        showing = true;
        IngameController ingame = SceneSingletonRequireExisting<IngameController>.Instance;

        while (cardsToShow.Count > 0)
        {
            KeyValuePair<string, Action> card = cardsToShow.Dequeue();

            ingame.Paused = true;

            CardDefinition definition = CardDefinitions.GetDefinitionForCardId(card.Key);
            if (cardNameText != null)
            {
                cardNameText.text = definition != null ? definition.Name : card.Key;
            }
            if (cardVisuals != null)
            {
                cardVisuals.SetActive(true);
            }
            UtilityFunctions.OptionalPlayAudio(showCardAudio);

            yield return StartCoroutine(UtilityFunctions.WaitForSecondsIgnoreTimeScale(showDuration));

            if (cardVisuals != null)
            {
                cardVisuals.SetActive(false);
            }

            ingame.Paused = false;

            if (card.Value != null)
            {
                card.Value();
            }
        }

        showing = false;
    }
}
