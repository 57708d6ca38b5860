/*
 * Queued command that writes one attribute value onto a card and logs it, then finishes right away
 * so the queue moves on.
 */
using UnityEngine;

namespace ZENDARIX.Visual
{
    public class SetAttribute : Command
    {
        public CardVisual target;
        public Attribute attr;
        public int amount;

        public SetAttribute(CardVisual target, Attribute attribute, int amount)
        {
            this.target = target;
            attr = attribute;
            this.amount = amount;

        }

        public override void Enact()
        {

            target.SetAttribute(attr, amount);
            Debug.Log("Visualising set attr " + attr.name + " to " + amount);            

            // Finish comes last because it clears the current command and starts the next one in
            // the queue.
            Finish();
        }

    }

}
