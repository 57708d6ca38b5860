/*
 * Sets up a match and drives the turns. The constructor resets UniqueIDFactory, then for each
 * Photon player creates a Kommun with its eleven sites, an empty hand and a deck loaded from
 * GameMaster.instance.TempDeckData and shuffled. It then builds a linked turn order from the
 * Kommun dictionary. StartGame must follow construction, and EndTurn then steps through the order,
 * wrapping to the first Kommun and counting a new round after the last. Each turn change is
 * announced to GameMaster before that Kommun's start-of-turn logic runs.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;

namespace ZENDARIX.Logic
{
    public class GameLogic
    {

        public LinkedList<Kommun> kommunTurnOrder;
        public Kommun currentTurn;
        public Dictionary<int, Kommun> AllKommuner;
        int turnNr;
        public GameLogic()
        {
            // IDs restart at 1 for this match and the factory's table is created, which every
            // AssignID call below needs.
            UniqueIDFactory.Reset();
            foreach (Player p in PhotonNetwork.PlayerList)
            {
                AddKommunToGame(p.ActorNumber, new Kommun(p.ActorNumber));
                AllKommuner[p.ActorNumber].deck = new Deck();
                AllKommuner[p.ActorNumber].hand = new Hand();

                // Every player loads the same shared deck data, and each copy is then shuffled on
                // its own.
                AllKommuner[p.ActorNumber].deck.LoadDeckData(GameMaster.instance.TempDeckData);
                AllKommuner[p.ActorNumber].deck.Shuffle();
            }
            kommunTurnOrder = new LinkedList<Kommun>();
            // Turn order follows the enumeration order of AllKommuner, not
            // PhotonNetwork.PlayerList directly.
            foreach (Kommun k in AllKommuner.Values)
            {
                kommunTurnOrder.AddLast(k);
            }
        }

        /// <summary>
        /// The dictionary is created on first use, and Add throws if an actor number repeats. Sites
        /// are spawned here, so they receive their IDs before any card in the match does.
        /// </summary>
        public void AddKommunToGame(int actor, Kommun kommun)
        {
            if (AllKommuner == null) { AllKommuner = new Dictionary<int, Kommun>(); }
            AllKommuner.Add(actor, kommun);

            SpawnPlatser(kommun);
        }

        /// <summary>
        /// Builds eleven sites: a 3×3 grid plus FW beside W and FE beside E. Each site takes the
        /// next ID, so with two players the first Kommun's sites get 1–11 and the second's get
        /// 12–22.
        /// </summary>
        public void SpawnPlatser(Kommun k)
        {

            //Skapar listan av platser
            Plats plats1 = new Plats(Plats.PlatsNamn.NW, k);
            plats1.uniqueID = UniqueIDFactory.AssignID(plats1);
            k.allaPlatser.Add(plats1);
            Plats plats2 = new Plats(Plats.PlatsNamn.N, k);
            plats2.uniqueID = UniqueIDFactory.AssignID(plats2);
            k.allaPlatser.Add(plats2);
            Plats plats3 = new Plats(Plats.PlatsNamn.NE, k);
            plats3.uniqueID = UniqueIDFactory.AssignID(plats3);
            k.allaPlatser.Add(plats3);
            Plats plats4 = new Plats(Plats.PlatsNamn.W, k);
            plats4.uniqueID = UniqueIDFactory.AssignID(plats4);
            k.allaPlatser.Add(plats4);
            Plats plats5 = new Plats(Plats.PlatsNamn.C, k);
            plats5.uniqueID = UniqueIDFactory.AssignID(plats5);
            k.allaPlatser.Add(plats5);
            Plats plats6 = new Plats(Plats.PlatsNamn.E, k);
            plats6.uniqueID = UniqueIDFactory.AssignID(plats6);
            k.allaPlatser.Add(plats6);
            Plats plats7 = new Plats(Plats.PlatsNamn.SW, k);
            plats7.uniqueID = UniqueIDFactory.AssignID(plats7);
            k.allaPlatser.Add(plats7);
            Plats plats8 = new Plats(Plats.PlatsNamn.S, k);
            plats8.uniqueID = UniqueIDFactory.AssignID(plats8);
            k.allaPlatser.Add(plats8);
            Plats plats9 = new Plats(Plats.PlatsNamn.SE, k);
            plats9.uniqueID = UniqueIDFactory.AssignID(plats9);
            k.allaPlatser.Add(plats9);
            Plats plats10 = new Plats(Plats.PlatsNamn.FW, k);
            plats10.uniqueID = UniqueIDFactory.AssignID(plats10);
            k.allaPlatser.Add(plats10);
            Plats plats11 = new Plats(Plats.PlatsNamn.FE, k);
            plats11.uniqueID = UniqueIDFactory.AssignID(plats11);
            k.allaPlatser.Add(plats11);

            //Assignar vilka platser som är angränsande för platsen
            plats1.AddAngränsande(new Plats[] { plats2, plats4 });
            // Each link is listed from both sides because AddAngränsande adds only one direction.
            // C touches N, W, E and S but not the corners.
            plats2.AddAngränsande(new Plats[] { plats1, plats3, plats5 });
            plats3.AddAngränsande(new Plats[] { plats2, plats6 });
            plats4.AddAngränsande(new Plats[] { plats1, plats5, plats7, plats10 });
            plats5.AddAngränsande(new Plats[] { plats2, plats4, plats6, plats8 });
            plats6.AddAngränsande(new Plats[] { plats3, plats5, plats9, plats11 });
            plats7.AddAngränsande(new Plats[] { plats4, plats8 });
            plats8.AddAngränsande(new Plats[] { plats7, plats9, plats5 });
            plats9.AddAngränsande(new Plats[] { plats6, plats8 });
            plats10.AddAngränsande(new Plats[] { plats4 });
            plats11.AddAngränsande(new Plats[] { plats6 });

            foreach (Plats p in k.allaPlatser)
            {
                // Sends each site's ID under a name built from its enum value, so NW is sent as
                // "Plats_NW".
                GameMaster.instance.SendPlatsID(k.ActorNr, "Plats_" + p.platsNamn.ToString(), p.uniqueID);
            }



        }



        /// <summary>
        /// Must run after construction. The first Kommun in the order starts round 1, and
        /// GameMaster hears of the turn before OnMyTurnStart recalculates and draws.
        /// </summary>
        public void StartGame()
        {

            currentTurn = kommunTurnOrder.First.Value;
            turnNr = 1;
            GameMaster.instance.NewTurn(currentTurn, turnNr);
            currentTurn.OnMyTurnStart();
        }

        public void EndTurn()
        {

            currentTurn.OnMyTurnEnd();
            // Wrapping back to the first Kommun is the only place the round number grows. With A,
            // B and C, C ending round 1 makes A start round 2.
            if (currentTurn == kommunTurnOrder.Last.Value)
            {
                turnNr++;
                currentTurn = kommunTurnOrder.First.Value;
            }
            else
                currentTurn = kommunTurnOrder.Find(currentTurn).Next.Value;
            GameMaster.instance.NewTurn(currentTurn, turnNr);
            currentTurn.OnMyTurnStart();
        }

        


    }
}
