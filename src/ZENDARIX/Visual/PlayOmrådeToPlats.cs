using DG.Tweening;
using UnityEngine;

namespace ZENDARIX.Visual
{
    /// <summary>
    /// Lifts a hand card, then moves it onto a site.
    /// </summary>
    public class PlayOmrådeToPlats : Command
    {
        public PlatsVisual target;
        public CardVisual card;   
        public HandVisual hand;

        float scaleOnMove = 1.25f;
        public PlayOmrådeToPlats(CardVisual card, PlatsVisual target)
        {
            this.card = card;
            this.target = target;
        }

        public override void Enact()
        {
            //I normalfall finns den enda platsen som kan ha ett kort i händer på visualisatins sidan(bara den spelaren som ska få se det just nu)
            hand = card.transform.parent.parent.GetComponent<HandVisual>();





            //Ändrar visuella parametrar för kortet, så att det blir synligt för alla(i nnuläget gäller detta bara spelare som har det i handen, och flyttas till bordet)


            this.card.SetVisible(true);
            card.transform.localRotation = Quaternion.identity;
            card.transform.localScale = Vector3.one * scaleOnMove;

            //Animering DOTween
            // flytta först upp, sedan rakt bort            
            this.card.gameObject.GetComponent<Canvas>().overrideSorting = true;
            card.transform.DOMoveY(250, 2f, true).OnComplete(RaisedCard);
        }


        public void RaisedCard()
        {
            card.transform.DOMove(target.transform.position, 2f, true).OnComplete(MovedToTarget);

        }

        public void MovedToTarget()
        {
            // Unlike the area version, local position is not reset, so the card keeps the offset
            // it has once parented.
            card.transform.SetParent(target.transform);
            card.transform.localScale = Vector3.one;
            card.transform.localRotation = Quaternion.identity;
            this.card.gameObject.GetComponent<Canvas>().overrideSorting = false;
            card.place = CardVisual.Placement.Table;
            hand.UpdateHand();

            Finish();
        }


    }
}
