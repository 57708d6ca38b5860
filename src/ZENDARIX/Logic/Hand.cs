/*
 * Holds the cards a Kommun has drawn. Adding a card marks it as in hand, while removing it leaves
 * setting its state to the caller.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ZENDARIX.Logic
{
    public class Hand
    {
        public List<Card> cards;

        public Hand()
        {
            cards = new List<Card>();
        }

        public void AddCard(Card card)
        {
            cards.Add(card);
            card.state = Card.State.Hand;
        }

        public void RemoveCard(Card card)
        {
            cards.Remove(card);
        }



    }
}
