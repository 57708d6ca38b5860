/*
 * Tags a GameObject with an integer ID and records it in a static map from ID to holder, so other
 * code can look the object up by ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENDARIX
{
    public class UniqueIDHolder : MonoBehaviour
    {
        public int UniqueID;

        public static Dictionary<int, UniqueIDHolder> allHolders = new Dictionary<int, UniqueIDHolder>();  
               
        public void AssignID(int ID)
        {
            UniqueID = ID;

            // A repeated ID logs a message and the newer holder replaces the old one in the map.
            if (allHolders.ContainsKey(ID))
            {
                Debug.Log("Double registered ID in cardviz?, ID " + ID, this);
                allHolders[ID] = this;
            }
            else
            {
                allHolders.Add(ID, this);
            }
        }

    }

}
