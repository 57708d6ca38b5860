/*
 * Marks a card's base class as Byggnad; it adds no members of its own.
 */
using ZENDARIX;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using ZENDARIX.Logic; 
using ZENDARIX.Logic.Rules;

namespace ZENDARIX.Logic
{
    public class Byggnad : Card_BaseClass
    {
        public Byggnad()
        {
            
        }
    }
}
