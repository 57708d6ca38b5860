/*
 * Base rule whose hooks do nothing; subclasses override only the events they react to.
 */
namespace ZENDARIX.Logic.Rules
{
    public class Rule
    {
        public RuleDictionary.RuleTypes ruleType;

        public virtual string Description() { return ""; }

        public virtual void OnPlayedOnTarget(Card target) { }
        public virtual void OnPlayedNoTarget() { }
        public virtual void OnRemovedFromTarget(Card target) { }


    }
}
