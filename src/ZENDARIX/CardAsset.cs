using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using ZENDARIX.Logic;
using ZENDARIX.Logic.Rules;


namespace ZENDARIX
{
    //a full card asset: all data and visual
    //These cards contain all necessary info in a deck
    //Scriptable objects so project specific, fully visual and non-playable cards can be created and saved as a playable asset
    [CreateAssetMenu(menuName = "Create Card Asset")]
    public class CardAsset : SerializedScriptableObject
    {
        //database for all cards accessed via name
        public static Dictionary<string, CardAsset> CardNameDatabase;
        //database for all cards accessed via IDnumber
        public static Dictionary<int, CardAsset> CardIDDatabase;

        //data
        [Header("Card Data")]
        public string Card_Name;
        public Card_BaseClass Base_Class;
        public Card_Subclass[] Subclasses;
        //attribute value pair
        public Dictionary<Attribute, int> Attributes;
        public List<Rule> rules;

        //static
        [Header("Static data")]
        public Sprite Photo;
        public string Artist;
        public string Generation;        
        /// <summary>
        /// Must be unique across all card assets, since DataInitializer uses it as a dictionary key
        /// and Add fails on repeats.
        /// </summary>
        public int IDnr;
        //Portrait or landscape mode
        public CardVisual.Orientation orientation;

        /// <summary>
        /// Returns the Unity object name, which is the key used in CardNameDatabase.
        /// </summary>
        public string GetAssetName()
        {
            return name;
        }

        /// <summary>
        /// Reads the static ID database, so it must be initialized first; an unknown id throws
        /// KeyNotFoundException.
        /// </summary>
        public CardAsset GetAssetByID(int id)
        {
            return CardIDDatabase[id];
        }
    }
}
