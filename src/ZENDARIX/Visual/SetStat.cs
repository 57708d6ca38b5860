/*
 * Queued command that shows one stat value in a player's stat panel, then finishes at once so the
 * next queued command can start.
 */
using ZENDARIX.Logic;
using UnityEngine;

namespace ZENDARIX.Visual
{
    public class SetStat : Command
    {
        public KommunController target;
        public Kommun.Stats stat;
        public int amount;

        public SetStat(KommunController target, Kommun.Stats stat, int amount)
        {
            this.target = target;
            this.stat = stat;
            this.amount = amount;
        }


        public override void Enact()
        {
            target.statPanelManager.SetStat(stat, amount);

            Finish();
        }
    }

}
