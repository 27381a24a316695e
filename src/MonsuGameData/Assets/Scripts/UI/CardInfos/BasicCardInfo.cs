/*
 * Fills in the visible front face of a card from a card definition. SetData writes the name, the
 * localized description, the picture and the ID into whichever display fields are assigned, then
 * lays out a row of indicator copies cloned from a prototype, one per card level, and shows or
 * hides the new tag. The static factories pick the prefab for the card's type, clone it, enable
 * the clone and call SetData on it. The indicator list persists across calls, and
 * SetupCardAmountIndicators grows or shrinks it instead of rebuilding it. The two coroutines
 * replay indicator animations and yield until the last one they started has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Localization;
using UnityEngine;

/// <summary>
/// A public class, child of card folder in prefabs. Sets the card image and data accordingly about the card type 
/// </summary>
public class BasicCardInfo : MonoBehaviour
{
    /// <summary>
    /// These text fields may be left unassigned on a prefab, and every method that uses them checks
    /// for null first.
    /// </summary>
    [AllowedAsNullInInspector]
    public ScalableText descriptionText;
    [AllowedAsNullInInspector]
    public ScalableText nameText;
    [AllowedAsNullInInspector]
    public ScalableText indexText;
    public Renderer cardPicture;
    public BoundingBox cardCountIndicatorPrototype;
    public GameObject newTag;
    public GameObject lockObject;

    /// <summary>
    /// The property wraps a protected field, so subclasses can write currentIndex directly.
    /// </summary>
    public int CardLayoutIndex { get { return currentIndex; } private set { currentIndex = value; } }
    public CardDefinition Definition { get; private set; }

    protected int currentIndex;
    /// <summary>
    /// Indicators cloned from the prototype and parented to this card; they are reused across
    /// SetupCardAmountIndicators calls.
    /// </summary>
    protected List<BoundingBox> cardCountIndicators = new List<BoundingBox>();
    /// <summary>
    /// Remembers the last visibility passed in, so an unchanged call can return early.
    /// </summary>
    protected bool showingIndicators;
    /// <summary>
    /// Null means the localized description is used; any other value replaces it.
    /// </summary>
    protected string customDescription = null;

    /// <summary>
    /// Sets the card image, description and data in the basic card prefab according to the given card data obtained.
    /// </summary>
    /// <param name="def">The card definition.</param>
    /// <param name="level">How many cards the player owns in total</param>
    public virtual void SetData(CardDefinition def, int level=-1)
    {
        // The level is capped at the maximum, but -1 passes through unchanged (Min(-1, max) = -1),
        // and downstream methods treat -1 as "look up the player's current level".
        level = Mathf.Min(level, GameState.Instance.GetCardsMaxLevel());
        // This must be set before SetupDescription and SetupCardAmountIndicators run, because both
        // read Definition.
        Definition = def;
        if (nameText != null)
        {
            // Set the name text
            nameText.Text = def.Name;

            if (Localization.ActiveFont)
            {
                // Modify the font and it's settings if needed
                nameText.textMesh.font = Localization.ActiveFont;
            }

            // Adjust the material texture to make the text look right(black instead of white)
            Renderer fontRenderer = nameText.textMesh.GetComponent<Renderer>();

            // A renderer without a material takes the active font's material. Otherwise only the
            // texture is swapped, so the existing material keeps its other settings.
            if (fontRenderer.material == null)
            {
                fontRenderer.material = Localization.ActiveFont.material;
            }
            else if (Localization.ActiveFont != null)
            {
                fontRenderer.material.mainTexture = Localization.ActiveFont.material.mainTexture;
            }

            // Only a non-white text color is copied into the material color; white leaves the
            // material's color as it is.
            if (nameText.Color != Color.white)
            {
                fontRenderer.material.color = nameText.Color;
            }
        }

        SetupDescription(level);

        // Try to find a corresponding card picture for the card found from the given name
        Material mat = SceneSingleton<CardMaterialList>.Instance.GetMaterial(def.MaterialName);

        if (mat != null && cardPicture != null)
        {
            // Found a corresponding card picture, set it to the card
            cardPicture.material = mat;
        }

        if (indexText != null)
        {
            indexText.Text = def.ID;
        }

        CardLayoutIndex = def.Index;
        // With the default level of -1, the indicator count comes from GameState.GetCardLevel.
        SetupCardAmountIndicators(true, level);

        bool isNew = GameController.Instance.NewCards.Contains(def.ID);
        ShowNewCardIndicator(isNew);
        ShowCardData(true);
    }

    public IEnumerator AnimateLastStars(int count)
    {
        // The count is capped at the list size. For example, with 5 indicators and count 3,
        // indicators 0 to 2 replay; a count of 0 gives -1 and plays nothing.
        int endingInd = Mathf.Min(cardCountIndicators.Count - 1, count - 1);

        Animation anim = null;
        for (int i = 0; i <= endingInd; ++i)
        {
            anim = cardCountIndicators[i].GetComponentInChildren<Animation>();
            
            if (anim != null)
            {
                anim.Stop();
                anim.Play();
             }
        }

        // anim is overwritten on each pass, so the wait follows only the last indicator checked;
        // if that one has no Animation, the coroutine does not wait.
        if (anim != null)
        {
            while (anim.isPlaying)
            {
                yield return null;
            }
        }
    }
    
    public IEnumerator AnimateLastStar()
    {
        if (cardCountIndicators[0] != null)
        {
            Animation anim = cardCountIndicators[0].GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Stop();
                anim.Play();
                
                while (anim.isPlaying)
                {
                    yield return null;
                }
            }
        }

    }

    public void ShowNewCardIndicator(bool val)
    {
        if (newTag == null)
            return;

        newTag.SetActive(val);
    }

    public void SetupCardAmountIndicators(bool show, int cardCount = -1)
    {
        if (cardCountIndicatorPrototype == null)
        {
            return;
        }

        int amt = cardCount == -1 ? GameState.Instance.GetCardLevel(Definition.ID) : cardCount;

        // Returns early when both the count and the visibility already match the request.
        if (amt == cardCountIndicators.Count && showingIndicators == show)
        {
            return;
        }

        int count = amt - cardCountIndicators.Count;

        if (count > 0)
        {
            for (int i=0; i<count; ++i)
            {
                // Create Indicator
                BoundingBox newIndicator = Instantiate(cardCountIndicatorPrototype) as BoundingBox;
                newIndicator.transform.parent = transform;
                cardCountIndicators.Add(newIndicator);
            }
        }
        else if (count < 0)
        {
            // Surplus indicators are removed from the front of the list.
            for (int i=0; i<Mathf.Abs(count); ++i)
            {
                BoundingBox indicator = cardCountIndicators[0];
                Destroy(indicator.gameObject);
                cardCountIndicators.RemoveAt(0);
            }
        }

        int totalCount = cardCountIndicators.Count;

        Vector3 prototypePos = cardCountIndicatorPrototype.transform.localPosition;
        Vector3 prototypeSize = cardCountIndicatorPrototype.bounds.extents;

        // This centres the row on x = 0 with a spacing of two extents (e). With 3 indicators the
        // row starts at 0, then moves left by 2e, giving -2e, 0, 2e. With 4 it starts at -e, then
        // -3e, giving -3e, -e, e, 3e.
        float startX = (cardCountIndicators.Count % 2 == 0) ? -prototypeSize.x : 0;
        startX -= prototypeSize.x * ((totalCount - 1) / 2) * 2;
        for (int i=0; i< totalCount; ++i)
        {
            BoundingBox indicator = cardCountIndicators[i];
            // Hidden indicators are only deactivated, and their positions are left as they were.
            if (show)
            {
                Vector3 indicatorPos = prototypePos;
                indicatorPos.x = startX + prototypeSize.x * 2 * i;
                indicator.transform.localPosition = indicatorPos;
                indicator.transform.localScale = cardCountIndicatorPrototype.transform.localScale;
            }
            indicator.gameObject.SetActive(show);
        }

        showingIndicators = show;
    }

    public void ShowCustomDescription(string description)
    {
        customDescription = description;
        // This rebuilds the description with level -1, which means the current level.
        SetupDescription();
    }

    public void SetupDescription(int level = -1)
    {
        if (descriptionText == null)
        {
            return;
        }

        // Change the description lang
        if (customDescription == null)
        {
            // The description ID selects a localization function, which receives the card's
            // primary attribute at the given level as its only argument.
            descriptionText.Text =
                UtilityFunctions.GetLocalizationFunctionForIdentifier(Definition.DescriptionID.ToString()).
                    Invoke(new object[] { GameState.Instance.CalculateCardPrimaryAttribute(Definition.ID, level) });
        }
        else
        {
            descriptionText.Text = customDescription;
        }
    }

    /// <summary>
    /// This returns the prefab's own component, not a copy, so callers should instantiate it before
    /// changing anything.
    /// </summary>
    public static BasicCardInfo ChooseCard(CardDefinition def, CardPrefabsList cardPrefabs)
    {
        CardPrefabsList.CardPrefab prefab = cardPrefabs.GetPrefabForCardType(def.Type);
        BasicCardInfo cardInfo = prefab.cardFrontSide.GetComponent<BasicCardInfo>();

        return cardInfo;
    }

    public static BasicCardInfo CreateCardFromDefinition(string defID, CardPrefabsList cardPrefabs)
    {
        CardDefinition def = GameController.Instance.GetDefinitionForCardID(defID);
        // Instantiating the component clones its whole GameObject and returns the clone's
        // BasicCardInfo.
        BasicCardInfo newCardFrontSide = Instantiate(ChooseCard(def, cardPrefabs)) as BasicCardInfo;

        // Make sure the script is enabled
        newCardFrontSide.enabled = true;

        newCardFrontSide.SetData(def); 
        return newCardFrontSide;
    }

    public static BasicCardInfo CreateCardFromDefinition(string defID, CardPrefabsList cardPrefabs, int level)
    {
        CardDefinition def = GameController.Instance.GetDefinitionForCardID(defID);
        BasicCardInfo newCardFrontSide = Instantiate(ChooseCard(def, cardPrefabs)) as BasicCardInfo;

        // Make sure the script is enabled
        newCardFrontSide.enabled = true;

        newCardFrontSide.SetData(def, level);
        return newCardFrontSide;
    }

    /// <summary>
    /// Only the description is toggled here; the name, picture and indicators stay as they are.
    /// </summary>
    public void ShowCardData(bool val)
    {
        if (descriptionText != null)
        {
            descriptionText.gameObject.SetActive(val);
        }
    }

    public void SetLock(bool show)
    {
        if (lockObject != null)
        {
            lockObject.SetActive(show);
        }

    }
}
