/*
 * Keeps an ordered list of card assets that are drawn from the front. LoadDeckData appends a
 * deck's assets, Shuffle reorders them randomly, and Draw removes and returns the first one. The
 * newCards list is only scratch space used while the list is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ZENDARIX.Logic
{

    public class Deck
    {
        public List<CardAsset> cards;
        private List<CardAsset> newCards;


        public Deck()
        {
            cards = new List<CardAsset>();
            newCards = new List<CardAsset>();
        }

        public void AddCard(CardAsset card) { cards.Add(card); }

        /// <summary>
        /// Returns the front asset and rebuilds the list without it by copying the rest through
        /// newCards. An empty deck logs a message and returns null, which Kommun.DrawACard treats
        /// as no draw.
        /// </summary>
        public CardAsset Draw()
        {
            if (newCards == null) { newCards = new List<CardAsset>(); }
            if (cards.Count == 0)
            {
                Debug.Log("No cards in deck.");
                return null;
            }
            CardAsset card = cards[0];
            for (int i = 1; i < cards.Count; i++)
            {
                newCards.Add(cards[i]);
            }
            cards.Clear();
            foreach (CardAsset c in newCards) { cards.Add(c); }
            newCards.Clear();
            return card;

        }

        /// <summary>
        /// Appends without clearing, so loading the same data twice doubles the deck.
        /// </summary>
        public void LoadDeckData(DeckData data)
        {
            foreach (CardAsset c in data.cardList)
            {
                cards.Add(c);
            }
        }

        /// <summary>
        /// Repeatedly moves a random remaining asset to newCards until none remain, then copies
        /// them back; the int overload of Random.Range excludes its maximum. Remove takes the first
        /// equal entry, so duplicate assets keep their count.
        /// </summary>
        public void Shuffle()
        {
            if (cards.Count == 0)
            {
                return;
            }
            newCards.Clear();

            do
            {
                int rnd = Random.Range(0, cards.Count);
                CardAsset card = cards[rnd];
                newCards.Add(card);
                cards.Remove(card);
            } while (cards.Count > 0);
            foreach (CardAsset c in newCards) { cards.Add(c); }
            newCards.Clear();
        }
    }
}
