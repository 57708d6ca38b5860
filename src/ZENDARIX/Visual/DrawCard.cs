using Photon.Pun;
using DG.Tweening;
using UnityEngine;

namespace ZENDARIX.Visual
{
    /// <summary>
    /// Spawns a card on the player's deck and tweens it into the next free hand slot.
    /// </summary>
    public class DrawCard : Command
    {
        CardAsset asset;
        int ID;
        int actorOwner;


        KommunController kommunVisual;

        CardVisual cVis;
        public Transform targetSlot;

   

        public DrawCard(CardAsset asset, int ID, int actorOwner, KommunController kommunVisual)
        {
            this.asset = asset;
            this.ID = ID;
            this.actorOwner = actorOwner;
            this.kommunVisual = kommunVisual;
            
        }


        public override void Enact()
        {            
            //Creates the card
            GameObject prefab = null;
            // An orientation outside the two values leaves prefab null and Instantiate fails.
            if (asset.orientation == CardVisual.Orientation.Portrait)
            {
                prefab = GameManager.instance.CardVisualPortraitPrefab;
            }
            else if (asset.orientation == CardVisual.Orientation.Landscape)
            {
                prefab = GameManager.instance.CardVisualLandscapePrefab;
            }
                       
            GameObject go = Object.Instantiate(prefab, kommunVisual.deckVisual.transform);
            if (asset.orientation == CardVisual.Orientation.Landscape)
            {
                // Landscape cards are rotated a quarter turn to lie flat in the hand.
                go.transform.Rotate(0, 0, 90);
            }

            //Transform propereties to child of deck
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            //Unique ID added
            UniqueIDHolder idHolder = go.AddComponent<UniqueIDHolder>();
            idHolder.AssignID(ID);

            //Basic visualisation of card as it needs to be visualised
            cVis = go.GetComponent<CardVisual>();       
            bool visable = false;
            // Only the owning client sees the front; everyone else gets the back.
            if (actorOwner == PhotonNetwork.LocalPlayer.ActorNumber)
            {
                visable = true;
            }
            cVis.VisualiseCardAsset(asset, visable);


            //Starts by overriding the sorting, to make it render on top
            cVis.gameObject.GetComponent<Canvas>().overrideSorting = true;

            //Find nearest free slot, animate card to move there .DOMove(target, time)
            this.targetSlot = kommunVisual.handVisual.GetNextFreeSlot();
            //Animate
            cVis.transform.DOMove(targetSlot.position, 2f, true).OnComplete(MovedCardToHand);
        }

        /// <summary>
        /// Parenting happens only after the tween, so the slot stays empty while the card is
        /// moving.
        /// </summary>
        void MovedCardToHand()
        {
            kommunVisual.handVisual.AddCard(cVis);

            //Updates status and key elements of card visual 
            cVis.place = CardVisual.Placement.Hand;
            cVis.gameObject.GetComponent<Canvas>().overrideSorting = false;

            


            Finish();
        }


    }

}
