/*
 * Maps a rule type to a new rule object, so each card gets its own instance and its own state.
 */
using UnityEngine;

namespace ZENDARIX.Logic.Rules
{
    public static class RuleDictionary
    {
        public enum RuleTypes { AttrPlus1, none };

        public static Rule GetRule(RuleTypes type)
        {
            switch (type)
            {
                case RuleTypes.AttrPlus1:
                    return new PlusEttAttraktiv();

            }

            // RuleTypes.none, and any other type not mapped above, returns null.
            return null;
        }

    }
}
