/*
 * A named deck asset holding an ordered card list; AddCard appends to it, duplicates included.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace ZENDARIX {
    [CreateAssetMenu(fileName = "New Deck Data", menuName = "Create Deck Data")]
    public class DeckData : SerializedScriptableObject
    {
        public string deckName;
        public List<CardAsset> cardList;

        public DeckData(){
            cardList = new List<CardAsset>();
        }

        public void AddCard(CardAsset ca) {
            cardList.Add(ca);
        }
    }
}
