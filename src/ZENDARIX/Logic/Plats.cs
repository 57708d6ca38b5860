/*
 * Models a site on a Kommun's board: a named position in the 3×3 grid or FW or FE, its list of
 * neighbours and at most one area card. GameLogic.SpawnPlatser creates and links the sites, and
 * Kommun places cards on them through AddOmråde.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENDARIX.Logic
{
    public class Plats
    {
        public int uniqueID;

        public enum PlatsNamn
        {
            NW, N, NE,
            W, C, E,
            SW, S, SE,
            FW, FE
        };
        public PlatsNamn platsNamn;

        public List<Plats> angränsande;

        public Card OmrådeHere;

        public Kommun owner;



        public Plats(PlatsNamn platsNamn, Kommun owner)
        {
            this.platsNamn = platsNamn;
            this.owner = owner;
            this.angränsande = new List<Plats>();
        }

        /// <summary>
        /// Adds a one-way link; the array overload calls this for each entry.
        /// </summary>
        public void AddAngränsande(Plats ang) { angränsande.Add(ang); }

        public void AddAngränsande(Plats[] angrArray)
        {
            foreach (Plats p in angrArray)
            {
                AddAngränsande(p);
            }
        }

        /// <summary>
        /// Replaces any previous card without checking; Kommun.CanIPlayCardOnPlats is what requires
        /// the site to be empty.
        /// </summary>
        public void AddOmråde(Card c)
        {
            OmrådeHere = c;
            c.state = Card.State.Table;
        }

        /// <summary>
        /// Clears the site only; the removed card's state is left as it was.
        /// </summary>
        public void RemoveOmråde()
        {
            OmrådeHere = null;
        }



    }
}
