using DG.Tweening;
using UnityEngine;

namespace ZENDARIX.Visual
{
    /// <summary>
    /// Lifts a hand card, then moves it onto the next free slot of an area card.
    /// </summary>
    public class PlayCardToOmråde : Command
    {
        public CardVisual target;
        public CardVisual card;
        public Transform slot;

        public HandVisual hand;

        Vector3 finalDestination;

        float scaleOnMove = 1.25f;
        public PlayCardToOmråde(CardVisual card, CardVisual target)
        {
            this.card = card;
            this.target = target;            
        }

        public override void Enact()
        {
            //I normalfall finns den enda platsen som kan ha ett kort i händer på visualisatins sidan(bara den spelaren som ska få se det just nu)
            hand = card.transform.parent.parent.GetComponent<HandVisual>();

            // Taken before the animation; a full area gives null and the second tween throws.
            this.slot = target.GetNextSlot();



            //Ändrar visuella parametrar för kortet, så att det blir synligt för alla(i nnuläget gäller detta bara spelare som har det i handen, och flyttas till bordet)


            this.card.SetVisible(true);
            card.transform.localRotation = Quaternion.identity;
            card.transform.localScale = Vector3.one * scaleOnMove;

            //Animering DOTween
            // flytta först upp, sedan rakt bort            
            this.card.gameObject.GetComponent<Canvas>().overrideSorting = true;
            // Y 250 is a world position, so the lift height depends on where the hand sits.
            card.transform.DOMoveY(250, 2f, true).OnComplete(RaisedCard);
        }


        public void RaisedCard()
        {                        
            card.transform.DOMove(slot.position, 2f, true).OnComplete(MovedToTarget);

        }

        public void MovedToTarget()
        {
            // The card is parented and reset only at the end so the tween is not affected by the
            // slot's transform.
            card.transform.SetParent(slot.transform);
            card.transform.localPosition = Vector3.zero;
            card.transform.localScale = Vector3.one;
            card.transform.localRotation = Quaternion.identity;
            this.card.gameObject.GetComponent<Canvas>().overrideSorting = false;
            card.place = CardVisual.Placement.Table;
            // The hand is respaced once the card has left its slot, which hides that slot.
            hand.UpdateHand();

            Finish();
        }


    }
}
