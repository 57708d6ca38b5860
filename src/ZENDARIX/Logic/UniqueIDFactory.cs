/*
 * Hands out IDs from one counter and one table shared by cards and sites. Each AssignID call
 * pre-increments the counter, so after Reset the IDs start at 1 and no card and site share an ID.
 * Lookups return null unless the stored object's exact type matches. Reset must run before any
 * AssignID call, because it creates the table.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Runtime.CompilerServices;

namespace ZENDARIX.Logic
{
    public static class UniqueIDFactory
    {
        public static int currentID;
        public static Dictionary<int, System.Object> allUniqueObjects;

        public static int AssignID(Card card)
        {
            int _newID = ++currentID;
            allUniqueObjects.Add(_newID, card);
            return _newID;
        }
        public static int AssignID(Plats plats)
        {
            int _newID = ++currentID;
            allUniqueObjects.Add(_newID, plats);
            return _newID;
        }


        /// <summary>
        /// The type must match exactly, so the other kind returns null, as does an unknown id.
        /// </summary>
        public static Card GetCard(int id)
        {
            if(allUniqueObjects.ContainsKey(id) && allUniqueObjects[id].GetType() == typeof(Card))
            {
                return allUniqueObjects[id] as Card;
            }
            return null;
        }

        public static Plats GetPlats(int id)
        {
            if (allUniqueObjects.ContainsKey(id) && allUniqueObjects[id].GetType() == typeof(Plats))
            {
                return allUniqueObjects[id] as Plats;
            }
            return null;
        }

        /// <summary>
        /// Reuses the existing table when there is one, clearing old entries so that IDs from an
        /// earlier match resolve to null.
        /// </summary>
        public static void Reset()
        {
            currentID = 0;
            if(allUniqueObjects == null)
            {
                allUniqueObjects = new Dictionary<int, object>();
            }
            else
            {
                allUniqueObjects.Clear();
            }
        }
    }
}
