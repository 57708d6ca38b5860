/*
 * Holds one player's municipality: its deck, hand, eleven sites and a table of economy stats. The
 * CanI… methods only check conditions, while DrawACard and the PlayCard… methods perform moves
 * without checking, so callers pair them. At each turn start the Kommun recomputes capacities from
 * the cards on its sites, places at most one new resident and one new worker, totals them, derives
 * the budget and draws a card. At turn end it banks part of the reform room for the next budget.
 * Every stat write goes through SetStat, which also sends the value through GameMaster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ZENDARIX.Logic
{
    public class Kommun
    {
        public Deck deck;
        public Hand hand;
        public int ActorNr;

        public string kommunName, mayorName;

        public List<Plats> allaPlatser;

        /// <summary>
        /// InitStats fills this with every Stats key set to 0, so indexing any stat never misses.
        /// </summary>
        public Dictionary<Stats, int> stats;
        public enum Stats
        {
            Invånare, InvånareMax,
            Arbetare, ArbetareMax,
            Turister, TuristerMax,
            Bidrag,
            In, Ut,
            Resultat, Sparat, Överskott,
            Reformutrymme, ReformutrymmeMax,
            NoValue
        };

        /// <summary>
        /// Matches enum names one by one; unknown text yields NoValue.
        /// </summary>
        public static Stats GetStats(string statname)
        {
            foreach (Stats v in Enum.GetValues(typeof(Stats)))
            {
                if (v.ToString() == statname) { return v; }
            }
            return Stats.NoValue;
        }

        /// <summary>
        /// A successful DrawACard sets this, and OnMyTurnEnd clears it.
        /// </summary>
        public bool hasDrawn = false;

        public Kommun(int actorNr)
        {
            ActorNr = actorNr;
            allaPlatser = new List<Plats>();
            InitStats();
        }

        void InitStats()
        {
            stats = new Dictionary<Stats, int>();
            foreach (Kommun.Stats s in Enum.GetValues(typeof(Stats)))
            {
                stats.Add(s, 0);
            }
        }

        /// <summary>
        /// Writes the value locally first, then sends the actor, stat and value through GameMaster.
        /// </summary>
        public void SetStat(Stats stat, int value)
        {
            stats[stat] = value;
            GameMaster.instance.SendSetStat(ActorNr, stat, value);
        }


        #region Ska jag göra det här?
        /// <summary>
        /// OnMyTurnStart already draws and sets hasDrawn, so this stays false for the rest of any
        /// turn whose opening draw succeeded.
        /// </summary>
        public bool CanIDraw()
        {
            if (GameMaster.instance.logic.currentTurn == this && !hasDrawn)
            {
                if (deck.cards.Count == 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public bool CanIEndTurn()
        {
            return true;
        }

        /// <summary>
        /// Card must come from this kommun's hand, onto an empty site owned by this kommun.
        /// </summary>
        public bool CanIPlayCardOnPlats(Card cardPlayed, Plats platsTarget)
        {

            if (cardPlayed.state != Card.State.Hand || cardPlayed.OwnerActorNr != ActorNr)
            {
                return false;
            }

            if (platsTarget.OmrådeHere != null)
            {
                return false;
            }

            if (platsTarget.owner != this)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The target must be a table card of this Kommun with enough free lots. For example,
        /// Tomter 5 with claims of 2 and 1 leaves 2, so a card claiming 2 passes and one claiming 3
        /// fails.
        /// </summary>
        public bool CanIPlayCardOnOmråde(Card cardPlayed, Card targetOmråde)
        {
            if (cardPlayed.state != Card.State.Hand || cardPlayed.OwnerActorNr != ActorNr)
            {
                return false;
            }

            if (targetOmråde.state != Card.State.Table)
            {
                return false;
            }

            if (targetOmråde.OwnerActorNr != ActorNr)
            {
                return false;
            }

            if (targetOmråde.LedigaTomter() < cardPlayed.attributes[Attribute.GetAttribute(Attribute.AttrTypes.TomterIAnspråk)])
            {
                return false;
            }
            

            return true;

        }
        #endregion

        #region Säkert
        /// <summary>
        /// An empty deck returns without setting hasDrawn or sending anything.
        /// </summary>
        public void DrawACard()
        {
            CardAsset drawnAsset = deck.Draw();
            if (drawnAsset == null)
            {
                return;
            }
            Card newCard = new Card(drawnAsset, this.ActorNr);
            hand.AddCard(newCard);
            hasDrawn = true;
            GameMaster.instance.SendDrawACard(this.ActorNr, newCard);
        }

        /// <summary>
        /// Performs no checks of its own, since CanIPlayCardOnPlats holds the conditions. AddOmråde
        /// sets the card's state to Table, then the move is sent, then the card's rules fire.
        /// </summary>
        public void PlayCardToPlats(Card cardPlayed, Plats targetPlats)
        {
            hand.RemoveCard(cardPlayed);
            targetPlats.AddOmråde(cardPlayed);
            GameMaster.instance.SendPlayOmrådeToPlats(cardPlayed.UniqueID, targetPlats.uniqueID);
            cardPlayed.OnPlay();
        }

        /// <summary>
        /// PlayACardHere does not set the state, so it is set here before the move is sent. The
        /// rules' no-target hook runs before the targeted one, and the area's OnCardPlayedHere
        /// comes last so that it reports the lots after the new claim.
        /// </summary>
        public void PlayCardToOmråde(Card cardPlayed, Card targetCard)
        {
            hand.RemoveCard(cardPlayed);
            targetCard.PlayACardHere(cardPlayed);
            cardPlayed.state = Card.State.Table;
            GameMaster.instance.SendPlayCardToOmråde(cardPlayed.UniqueID, targetCard.UniqueID);
            cardPlayed.OnPlay();
            cardPlayed.OnPlay(targetCard);
            targetCard.OnCardPlayedHere(cardPlayed);
        }
        #endregion

        #region Privata Metoder

        /// <summary>
        /// Turism comes from the area card itself, while Bostäder and Arbeten come from the cards
        /// attached to it. For example, an area with Turism 2 holding cards with Bostäder 3 and 1
        /// adds 2 to the tourist maximum and 4 to the resident maximum.
        /// </summary>
        private void CalculateStats()
        {

            int maxinvånare = 0;
            int maxarbetare = 0;
            int maxturister = 0;


            foreach (Plats plats in allaPlatser)
            {
                if (plats.OmrådeHere == null) { }
                else
                {
                    maxturister += plats.OmrådeHere.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Turism)];
                    foreach (Card card in plats.OmrådeHere.cardsAttatched)
                    {
                        maxinvånare += card.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Bostäder)];
                        maxarbetare += card.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Arbeten)];
                    }
                }
            }
            SetStat(Kommun.Stats.ArbetareMax, maxarbetare);
            SetStat(Kommun.Stats.InvånareMax, maxinvånare);
            SetStat(Kommun.Stats.TuristerMax, maxturister);
        }

        /// <summary>
        /// Each call picks at most one area and gives it one resident.
        /// </summary>
        private void FindPlaceToAddInvånare()
        {
            //Bedömer attraktivitet försvårad av att samma områden kommer kunna få invånare i flera omgånger.
            int hiattraktiv = 0;
            Card target = null;
            foreach (Plats pl in allaPlatser)
            {
                if (pl.OmrådeHere == null) { continue; }
                Card card = pl.OmrådeHere;
                int invmax = 0;
                foreach(Card attachedcard in card.cardsAttatched)
                {
                    invmax += attachedcard.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Bostäder)];
                }
                // The Card constructor always adds an Invånare key, so this skips areas whose
                // housing sum is already filled, such as capacity 4 with 4 residents.
                if ((card.stats.ContainsKey(Kommun.Stats.Invånare) || invmax <= 0) && invmax <= card.stats[Kommun.Stats.Invånare]) { continue; }
                // An area replaces the best so far only if it is at least as attractive. Ties
                // therefore go to the later site, and areas below zero are never chosen.
                if (card.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Attraktiv)] < hiattraktiv) { continue; }
                target = card;
                hiattraktiv = target.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Attraktiv)];
            }

            if (target != null) { target.AddInvånare(); }

        }

        /// <summary>
        /// Sums the per-area counters into the Kommun total; it runs after placement so the new
        /// resident is counted.
        /// </summary>
        private void CalculateInvånare()
        {
            int totalInvånare = 0;
            foreach (Plats plats in allaPlatser)
            {
                if (plats.OmrådeHere == null) { continue; }
                if (!plats.OmrådeHere.stats.ContainsKey(Kommun.Stats.Invånare)) { continue; }
                totalInvånare += plats.OmrådeHere.stats[Kommun.Stats.Invånare];
            }
            SetStat(Kommun.Stats.Invånare, totalInvånare);
        }

        /// <summary>
        /// Works in two passes. In the first, among areas with free job capacity and more residents
        /// than workers, the largest surplus wins, with the first site kept on ties.
        /// </summary>
        private void FindPlaceToAddArbetare()
        {
            Card target = null;
            int highdiff = 0;
            foreach(Plats pl in allaPlatser)
            {
                if (pl.OmrådeHere == null) { continue; }
                //Skaffar det maximala antal invånare som kan få arbetande.
                int arbmax = 0;
                foreach (Card attachedCard in pl.OmrådeHere.cardsAttatched)
                {
                    arbmax += attachedCard.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Arbeten)];
                }
                if (arbmax <= pl.OmrådeHere.stats[Kommun.Stats.Arbetare]) { continue; }
                if (pl.OmrådeHere.stats[Kommun.Stats.Invånare] <= pl.OmrådeHere.stats[Kommun.Stats.Arbetare]) { continue; }
                if (pl.OmrådeHere.stats[Kommun.Stats.Invånare] - pl.OmrådeHere.stats[Kommun.Stats.Arbetare] <= highdiff) { continue; }
                target = pl.OmrådeHere; highdiff = pl.OmrådeHere.stats[Kommun.Stats.Invånare] - pl.OmrådeHere.stats[Kommun.Stats.Arbetare];
            }

            if (target != null) { target.AddArbetare(); }
            else
            {
                //Om ingen ledig plats hittats: Hitta det område inklusive sina grannar som har det högsta överskottet av invånare.
                highdiff = 0;
                // The fallback scores each area that has free job capacity by its own surplus plus
                // the positive surpluses of its occupied neighbours. For example, if A has job
                // room and 1 resident with 1 worker, and neighbour B has 4 residents and 0
                // workers, A scores 4 and gets the worker.
                foreach (Plats pl in allaPlatser)
                {
                    if (pl.OmrådeHere == null) { continue; }
                    int arbmax = 0;
                    foreach (Card attachedCard in pl.OmrådeHere.cardsAttatched)
                    {
                        arbmax += attachedCard.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Arbeten)];
                    }
                    
                    Debug.Log(arbmax);
                    if (arbmax <= pl.OmrådeHere.stats[Kommun.Stats.Arbetare]) { continue; }
                    int addarbmax = 0;
                    foreach(Plats angr in pl.angränsande)
                    {
                        if (angr.OmrådeHere == null) { continue; }
                        if (angr.OmrådeHere.stats[Kommun.Stats.Invånare] <= angr.OmrådeHere.stats[Kommun.Stats.Arbetare]) { continue; }
                        addarbmax += angr.OmrådeHere.stats[Kommun.Stats.Invånare] - angr.OmrådeHere.stats[Kommun.Stats.Arbetare];
                    }
                    // When the first pass found nothing, every area with job room has a surplus of
                    // at most 0, so this term can only lower the neighbours' total.
                    addarbmax += pl.OmrådeHere.stats[Kommun.Stats.Invånare] - pl.OmrådeHere.stats[Kommun.Stats.Arbetare];
                    if (addarbmax <= highdiff) { continue; }
                    target = pl.OmrådeHere; highdiff = addarbmax;
                }

                if (target != null) { target.AddArbetare(); }
                else { GameMaster.instance.SendToConsole("No arbetare to place in " + this.kommunName + "."); }
            }
        }

        /// <summary>
        /// Totals the per-area workers after placement.
        /// </summary>
        private void CalculateArbetare()
        {
            int totalArbetare = 0;
            foreach (Plats plats in allaPlatser)
            {
                if (plats.OmrådeHere == null) { continue; }
                totalArbetare += plats.OmrådeHere.stats[Kommun.Stats.Arbetare];
            }
            SetStat(Kommun.Stats.Arbetare, totalArbetare);
        }

        /// <summary>
        /// Each stat is derived from one written before it, so the order matters. For example,
        /// Arbetare 4, Bidrag 10 and Turister 0 give In 14. Underhåll of 6 gives Ut 6 and Resultat
        /// 8, and with Sparat 3 both Överskott and the two Reformutrymme values become 11.
        /// </summary>
        private void CalculateBudget()
        {
            int totalIn = stats[Kommun.Stats.Arbetare] + stats[Kommun.Stats.Bidrag] + stats[Kommun.Stats.Turister];
            SetStat(Kommun.Stats.In, totalIn);

            int totalUt = 0;
            foreach (Plats pl in allaPlatser)
            {
                if (pl.OmrådeHere == null) { continue; }
                foreach (Card cardAttached in pl.OmrådeHere.cardsAttatched)
                {
                    totalUt += cardAttached.attributes[Attribute.GetAttribute(Attribute.AttrTypes.Underhåll)];
                }
            }
            SetStat(Kommun.Stats.Ut, totalUt);

            SetStat(Kommun.Stats.Resultat, stats[Kommun.Stats.In] - stats[Kommun.Stats.Ut]);
            SetStat(Kommun.Stats.Överskott, stats[Kommun.Stats.Resultat] + stats[Kommun.Stats.Sparat]);
            SetStat(Kommun.Stats.ReformutrymmeMax, stats[Kommun.Stats.Överskott]);
            SetStat(Kommun.Stats.Reformutrymme, stats[Kommun.Stats.ReformutrymmeMax]);

        }
        #endregion

        #region Publika turmetoder
        /// <summary>
        /// The order matters: worker placement reads each area's residents, including one just
        /// added, and the budget reads the fresh Arbetare total.
        /// </summary>
        public void OnMyTurnStart()
        {
            //Gör saker med början av turen.

            //Beräkna max invånare, arbetare och turister.
            CalculateStats();

            //Flytta invånare till mest önskvärda platser
            FindPlaceToAddInvånare();

            //Räkna invånare totalt
            CalculateInvånare();

            //Flytta arbetare till platser med störst överskott
            FindPlaceToAddArbetare();

            //Räkna arbetare totalt
            CalculateArbetare();

            //Beräkna in, ut och reformkraft
            CalculateBudget();

            //Dra ett kort
            DrawACard();
        }

        public void OnMyTurnEnd()
        {
            // Banks whatever reform room exceeds Bidrag, never less than 0. Reformutrymme 11 with
            // Bidrag 10 saves 1, and 7 with 10 saves 0; CalculateBudget adds the saved amount back
            // next turn.
            int sparat = Math.Max(0,stats[Kommun.Stats.Reformutrymme]-stats[Kommun.Stats.Bidrag]);

            SetStat(Kommun.Stats.Sparat, sparat);

            // Lets CanIDraw pass again on this Kommun's next turn.
            hasDrawn = false;
        }

        #endregion
    }
}
