/*
 * Turns decoded network events into on-screen effects. AdminCreateACard builds a card visual right
 * away, while each Visualise method wraps its arguments in a command object and calls Enqueue on
 * it instead of changing the scene itself.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using ZENDARIX.Logic;
using ZENDARIX.Visual;

namespace ZENDARIX
{
public class Visualiser : MonoBehaviour
{
    public static Visualiser instance;

    public Command currentVisualisationCommand;

    private void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;
    }

    /// <summary>
    /// The prefab is chosen by the asset's orientation. The new card is parented to
    /// GameManager.tableTemp and scaled to 0.15 on x and y, with z kept at 1.
    /// </summary>
    public void AdminCreateACard(CardAsset asset, int ID, int actorOwner, Card.State state)
    {
        GameObject cardVisualPrefab = null;
        if (asset.orientation == CardVisual.Orientation.Portrait)
        {
            cardVisualPrefab = GameManager.instance.CardVisualPortraitPrefab;
        }
        else if (asset.orientation == CardVisual.Orientation.Landscape)
        {
            cardVisualPrefab = GameManager.instance.CardVisualLandscapePrefab;
        }

        GameObject cardViz = Instantiate(cardVisualPrefab, GameManager.instance.tableTemp);
        cardViz.transform.localScale = new Vector3(0.15f, 0.15f, 1);
        // Giving the visual the master's ID lets later events with that ID find it through
        // UniqueIDHolder.allHolders on every client.
        cardViz.AddComponent<UniqueIDHolder>().AssignID(ID);

        CardVisual cVis = cardViz.GetComponent<CardVisual>();
        cVis.isVisible = true;
        cVis.VisualiseCardAsset(asset, true);
    }

    #region Request-methodes
    /// <summary>
    /// Each method from here on builds its command and calls Enqueue; none of them changes the
    /// scene directly.
    /// </summary>
    public void VisualiseDrawACard(CardAsset asset, int ID, int actorOwner, KommunController kommunVisual)
    {
        new DrawCard(asset, ID, actorOwner, kommunVisual).Enqueue();
    }

    public void VisualisePlayOmrådeToPlats(CardVisual område, PlatsVisual plats)
    {
        new PlayOmrådeToPlats(område, plats).Enqueue();
    }

    public void VisualisePlayCardToOmråde(CardVisual card, CardVisual target)
    {
        new PlayCardToOmråde(card, target).Enqueue();
    }    

    public void VisualiseSetAttribute(CardVisual card, Attribute attr, int amount)
    {
        new SetAttribute(card, attr, amount).Enqueue();
    }

    public void VisualiseSetStat(KommunController kommun, Kommun.Stats stat, int amount)
    {
        new SetStat(kommun, stat, amount).Enqueue();
    }

    public void VisualiseAddCounter(CardVisual cVis, Kommun.Stats stat, int amount)
    {
        new AddCounter(cVis, stat, amount).Enqueue();
    }
    #endregion
}
}
