/*
 * Raises a target card's Attraktiv by one when played on it and takes that amount back on removal.
 * It records the amount per target so that removal subtracts exactly what was added.
 */
using UnityEngine;

namespace ZENDARIX.Logic.Rules
{
    public class PlusEttAttraktiv : Rule
    {
        private RuleDictionary.RuleTypes ruleType = RuleDictionary.RuleTypes.AttrPlus1;

        System.Collections.Generic.Dictionary<Card, int> added;
        public override string Description()
        {
            return "Ökar attraktiviteten med ett i området där byggnaden byggs.";
        }

        public override void OnPlayedOnTarget(Card target)
        {
            if (added == null) { added = new System.Collections.Generic.Dictionary<Card, int>(); }
            Debug.Log("Add " + 1 + " attraktiv  to " + target.UniqueID + " " + target.title);
            // A second play on the same target only logs a message, so this rule instance applies
            // the bonus at most once per target.
            if (added.ContainsKey(target)) { Debug.Log("Shouldnt be here. Added allready contains target"); }
            else
            {
                added.Add(target, 1);
                target.AddAttribute(Attribute.GetAttribute(Attribute.AttrTypes.Attraktiv), 1);
            }

        }

        public override void OnRemovedFromTarget(Card target)
        {

            // Relies on OnPlayedOnTarget of this same instance having recorded the target, because
            // the amount to subtract comes from added.
            target.AddAttribute(Attribute.GetAttribute(Attribute.AttrTypes.Attraktiv), -1 * added[target]);
            added.Remove(target);
        }
    }
}
