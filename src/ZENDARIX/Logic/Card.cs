/*
 * Represents one card in play, built from a CardAsset. It copies the asset's attribute values into
 * its own dictionary, creates its own rule objects, and tracks its owner, its hand or table state
 * and the cards attached under it. Changes to attributes and counters are applied locally and then
 * sent through GameMaster.instance. Construction registers the card with UniqueIDFactory, so the
 * factory must have been reset first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZENDARIX.Logic
{
    public class Card
    {
        public int UniqueID;
        public int OwnerActorNr;
        public CardAsset asset;
        public State state;
        public string title;
        public Card_BaseClass BaseClass;
        public Card_Subclass[] Subclasses;
        public Dictionary<Attribute, int> attributes;
        public Dictionary<Kommun.Stats, int> stats;
        public List<Rules.Rule> rules;
        public CardVisual.Orientation orientation;
        /// <summary>
        /// Cards played onto this one; cardAttatchedTo is the reverse link, and PlayACardHere sets
        /// both.
        /// </summary>
        public List<Card> cardsAttatched;
        public Card cardAttatchedTo;

        public int tomterIAnspråk = 0;

        /// <summary>
        /// Free lots are this card's Tomter minus the TomterIAnspråk of every attached card. For
        /// example, Tomter 4 with attached claims of 1 and 2 gives 1. Every card involved must
        /// carry these attribute keys, or the dictionary lookup throws.
        /// </summary>
        public int LedigaTomter()
        {
            int anspråk = 0;
            foreach(Card c in cardsAttatched)
            {
                anspråk += c.attributes[Attribute.GetAttribute(Attribute.AttrTypes.TomterIAnspråk)];
            }
            return attributes[Attribute.GetAttribute(Attribute.AttrTypes.Tomter)] - anspråk;
        }

        public enum State { Default, Hand, Table, Dead };

        public Card(CardAsset asset, int owner)
        {
            // Registering the card puts it in UniqueIDFactory's shared table, and that table only
            // exists after Reset has run.
            UniqueID = UniqueIDFactory.AssignID(this);
            OwnerActorNr = owner;
            this.state = State.Default;
            this.cardsAttatched = new List<Card>();
            // This must exist before LoadAsset runs, because LoadAsset adds the asset's values
            // into it.
            this.attributes = new Dictionary<Attribute, int>();
            LoadAsset(asset);
            // Each card's counters start at zero, so AddInvånare, AddArbetare and the Kommun
            // placement code can index them directly.
            this.stats = new Dictionary<Kommun.Stats, int>
            {
                {Kommun.Stats.Arbetare, 0 },
                {Kommun.Stats.Invånare, 0 },
                {Kommun.Stats.Turister, 0 }
            };
        }

        public void LoadAsset(CardAsset asset)
        {
            if (this.asset != null) Debug.Log("Reloading allready loaded card?");
            this.asset = asset;
            this.title = asset.Card_Name;
            this.BaseClass = asset.Base_Class;
            this.Subclasses = asset.Subclasses;
            // The values are copied into this card's own dictionary, so AddAttribute changes this
            // card without touching the shared asset.
            foreach (Attribute attr in asset.Attributes.Keys)
            {
                attributes.Add(attr, asset.Attributes[attr]);
            }
            rules = new List<Rules.Rule>();
            if (asset.rules != null)
            {
                foreach (Rules.Rule rule in asset.rules)
                {
                    // Each card gets a new rule object from RuleDictionary, so per-target
                    // bookkeeping such as PlusEttAttraktiv's stays separate between cards.
                    rules.Add(Rules.RuleDictionary.GetRule(rule.ruleType));
                }
            }
            this.orientation = asset.orientation;

        }

        public int GetAttributeValue(Attribute attr)
        {
            return attributes[attr];
        }

        public Sprite Photo()
        {
            // This and the accessors below return fallbacks (null, a text or 0) when no asset is
            // loaded.
            if (asset == null)
                return null;
            return asset.Photo;
        }

        public string Artist()
        {
            if (asset == null)
                return "No asset found.";
            return asset.Artist;
        }

        public int ID()
        {
            if (asset == null)
                return 0; 
            return asset.IDnr;
        }

        public string Generation()
        {
            if (asset == null)
                return "No asset found.";
            return asset.Generation;
        }


        /// <summary>
        /// This links both ways but leaves cardPlayed.state unchanged; Kommun.PlayCardToOmråde sets
        /// Table itself.
        /// </summary>
        public void PlayACardHere(Card cardPlayed)
        {
            this.cardsAttatched.Add(cardPlayed);
            cardPlayed.cardAttatchedTo = this;
        }


        /// <summary>
        /// Adds one resident to this area's counter and sends the new count, not the increment. For
        /// example, 2 becomes 3 and 3 is sent.
        /// </summary>
        public void AddInvånare()
        {
            if (!stats.ContainsKey(Kommun.Stats.Invånare)) { stats.Add(Kommun.Stats.Invånare, 0); }
            stats[Kommun.Stats.Invånare] = stats[Kommun.Stats.Invånare] + 1;
            GameMaster.instance.SendAddCounter(this.UniqueID, Kommun.Stats.Invånare, stats[Kommun.Stats.Invånare]);
        }
        public void AddArbetare()
        {
            if (!stats.ContainsKey(Kommun.Stats.Arbetare)) { stats.Add(Kommun.Stats.Invånare, 0); }
            stats[Kommun.Stats.Arbetare] = stats[Kommun.Stats.Arbetare] + 1;
            GameMaster.instance.SendAddCounter(this.UniqueID, Kommun.Stats.Arbetare, stats[Kommun.Stats.Arbetare]);
        }

        /// <summary>
        /// The attribute must already be present. The amount may be negative, as PlusEttAttraktiv
        /// uses on removal, and the new total is sent rather than the change.
        /// </summary>
        public void AddAttribute(Attribute attr, int amount)
        {
            attributes[attr] += amount;
            GameMaster.instance.SendAttribute(this.UniqueID, Attribute.GetAttrType(attr), attributes[attr]);
        }

        #region Regelhändelse
        /// <summary>
        /// Fires the no-target hook of every rule on this card, in list order.
        /// </summary>
        public void OnPlay()
        {
            foreach (Rules.Rule r in rules)
            {
                r.OnPlayedNoTarget();
            }
        }
        public void OnPlay(Card target)
        {
            foreach (Rules.Rule r in rules)
            {
                r.OnPlayedOnTarget(target);
            }
        }

        public void OnPlay(Plats target)
        {

        }


        /// <summary>
        /// The new card is attached before this runs, so the free-lot count sent here already
        /// subtracts its claim.
        /// </summary>
        public void OnCardPlayedHere(Card card)
        {
            GameMaster.instance.SendAttribute(this.UniqueID, Attribute.AttrTypes.LedigaTomter, LedigaTomter());
        }
        #endregion




    }
}
