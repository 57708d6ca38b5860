/*
 * Shows an enlarged preview of a card. It picks the portrait or landscape preview object to match
 * the card, hides the other one, and copies the card's displayed texts and photo into the chosen
 * preview.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ZENDARIX
{
public class PreviewManager : MonoBehaviour
{
    public static PreviewManager instance;

    public GameObject PreviewVizPortrait;
    public GameObject PreviewVizLandscape;
    CardVisual VizPortrait;
    CardVisual VizLandscape;

    private void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        instance = this;

        // The child CardVisuals are cached once, so both preview objects must contain one when
        // Awake runs.
        VizPortrait = PreviewVizPortrait.GetComponentInChildren<CardVisual>();
        VizLandscape = PreviewVizLandscape.GetComponentInChildren<CardVisual>();
    }

    /// <summary>
    /// A card whose orientation is neither Landscape nor Portrait leaves both previews as they were
    /// and copies nothing.
    /// </summary>
    public void PreviewCard(CardVisual cardViz)
    {
        CardVisual VizToUse = null;

        if (cardViz.orientation == CardVisual.Orientation.Landscape)
        {
            VizToUse = VizLandscape;
            PreviewVizLandscape.SetActive(true);
            PreviewVizPortrait.SetActive(false);
        }
        else if (cardViz.orientation == CardVisual.Orientation.Portrait)
        {
            VizToUse = VizPortrait;
            PreviewVizLandscape.SetActive(false);
            PreviewVizPortrait.SetActive(true);
        }

        if (VizToUse == null)
            return;
        else
            LoadPreview(VizToUse, cardViz);
    }
    /// <summary>
    /// Copies the values currently displayed, field by field, so the preview shows whatever the
    /// source card shows right now. A field added to CardVisual is not previewed until it is listed
    /// here.
    /// </summary>
    private void LoadPreview(CardVisual target, CardVisual card)
    {
        target.TitleText.text       = card.TitleText.text;
        target.PhotoImage.sprite    = card.PhotoImage.sprite;
        target.BaseClassText.text   = card.BaseClassText.text;
        target.SubclassText.text    = card.SubclassText.text;
        target.RulesText.text       = card.RulesText.text;
        target.Byg_ArbetenText.text = card.Byg_ArbetenText.text;
        target.Byg_BostäderText.text= card.Byg_BostäderText.text;
        target.Byg_UnderhållText.text = card.Byg_UnderhållText.text;
        target.Omr_AttraktivText.text = card.Omr_AttraktivText.text;
        target.Omr_TomterText.text  = card.Omr_TomterText.text;
        target.Omr_TurismText.text  = card.Omr_TurismText.text;
        target.ArtistNameText.text  = card.ArtistNameText.text;
        target.GenerationText.text  = card.GenerationText.text;
        target.IDNRText.text        = card.IDNRText.text;
    }
}
}
