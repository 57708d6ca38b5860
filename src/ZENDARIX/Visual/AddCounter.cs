/*
 * Queued command that shows a stat counter on a card through CardVisual.AddCounter, then finishes
 * at once so the next queued command starts.
 */
using ZENDARIX.Logic;
using UnityEngine;

namespace ZENDARIX.Visual
{
    public class AddCounter : Command
    {
        public CardVisual target;
        public Kommun.Stats stat;
        public int amount;

        public AddCounter(CardVisual target, Kommun.Stats stat, int amount)
        {
            this.target = target;
            this.stat = stat;
            this.amount = amount;
        }


        public override void Enact()
        {
            target.AddCounter(stat, amount);

            Finish();
        }
    }

}
