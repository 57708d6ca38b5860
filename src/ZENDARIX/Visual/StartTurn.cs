/*
 * Queued command that announces a new turn with a popup lasting 3 seconds; the queue stays blocked
 * until the popup closes.
 */
using UnityEngine;

namespace ZENDARIX.Visual
{
    public class StartTurn : Command
    {
        public KommunController starting;
        public int turnNr;


        public StartTurn(KommunController starting, int turnNr)
        {
            this.starting = starting;
            this.turnNr = turnNr;
        }

        public override void Enact()
        {
            string title = "New turn " + turnNr.ToString();
            // For turn 2 the title reads "New turn 2", and the message takes the names from the
            // starting player's labels.
            string message = "Mayor " + starting.MayorName.text + " , it is " + starting.KommunName.text + " turn." ;
            float time = 3;
            GameManager.instance.popUpManager.DisplayMessage(title, message, time, OnPopupFinished);
            
           
        }

        /// <summary>
        /// Finish waits for the popup callback, so commands queued after this one start only once
        /// the message is gone.
        /// </summary>
        public void OnPopupFinished()
        {
            Finish();
        }
    }

}
