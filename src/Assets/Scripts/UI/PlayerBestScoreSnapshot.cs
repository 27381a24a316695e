/*
 * Renders a score, its cards and customization items through a dedicated camera into a texture.
 * The object is activated, the view rebuilt, the customization animation sampled, the snapshot
 * taken and the object deactivated again. Cards from the previous call are destroyed before new
 * ones are built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBestScoreSnapshot : MonoBehaviour
{
    public CardPrefabsList cardPrefabs;
    public ScalableText scoreText;
    public Transform[] cardPositions;
    public CustomizationItemHandler customItems;
    public Camera snapshotCamera;

    protected List<BasicCardInfo> currentCards = new List<BasicCardInfo>();

    public Texture TakeSnapshotOfScoreState(int score, IEnumerable<string> cards, Dictionary<string, string> customizations, int textureSize = 512)
    {
        gameObject.SetActive(true);

        SetupView(score, cards, customizations);

        // Sampling applies the animation's current pose to the customization items before the
        // snapshot is taken in this same call.
        customItems.GetComponent<Animation>().Sample();

        Texture2D texture = UtilityFunctions.TakeSnapshot(snapshotCamera, textureSize, RenderTextureFormat.RGB565);

        gameObject.SetActive(false);

        return texture;
    }

    protected void SetupView(int score, IEnumerable<string> cards, Dictionary<string, string> customizations)
    {
        scoreText.Text = score.ToString("N0");
        customItems.ClearCustomizations();
        customItems.SetupCustomizationItemsFromList(customizations);
        SetupCards(cards);
    }

    protected void SetupCards(IEnumerable<string> cards)
    {
        foreach (BasicCardInfo card in currentCards)
        {
            // Deactivating first hides the card at once, because Destroy only takes effect later
            // in the frame.
            card.gameObject.SetActive(false);
            Destroy(card.gameObject);
        }

        currentCards.Clear();

        if (cards == null) return;

        int cardIndex = 0;
        foreach (string cardname in cards)
        {
            // Cards beyond the number of positions are dropped. For example, five ids and three
            // positions show the first three valid ones.
            if (cardIndex >= cardPositions.Length) break;

            CardDefinition def = CardDefinitions.GetDefinitionForCardId(cardname);

            // Unknown ids are skipped without using up a position, so valid cards stay packed from
            // slot 0.
            if (def == null) continue;

            BasicCardInfo info = BasicCardInfo.CreateCardFromDefinition(def.ID, cardPrefabs);
            currentCards.Add(info);
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(cardPositions[cardIndex], info.transform);
            info.transform.localPosition = Vector3.zero;
            info.ShowCardData(false);
            info.gameObject.SetActive(true);
            cardIndex++;
        }
    }
}
