/*
 * Writes a player's numeric stats into the matching labels of the stat panel, with one label for
 * each Kommun.Stats value it handles. The queued SetStat command reaches it through
 * KommunController.statPanelManager, so each change appears only when that command runs. Current
 * and maximum values are separate stats, so a pair such as 3 of 10 needs two calls.
 */
using UnityEngine;
using TMPro;
using ZENDARIX.Logic;



namespace ZENDARIX
{
    public class StatPanelManager : MonoBehaviour
    {

        /// <summary>
        /// Every label must be assigned in the inspector, because SetStat writes to the matching
        /// label directly.
        /// </summary>
        [Header("References")]
        public TextMeshProUGUI ArbetareText;
        public TextMeshProUGUI ArbetareMaxText;
        public TextMeshProUGUI InvånareText;
        public TextMeshProUGUI InvånareMaxText;
        public TextMeshProUGUI TuristerText;
        public TextMeshProUGUI TuristerMaxText;

        public TextMeshProUGUI BudgetInText;
        public TextMeshProUGUI BudgetUtText;
        public TextMeshProUGUI ResultatText;
        public TextMeshProUGUI SparatText;
        public TextMeshProUGUI ÖverskottText;
        public TextMeshProUGUI ReformutrymmeText;
        public TextMeshProUGUI ReformutrymmeMaxText;

        /// <summary>
        /// Each stat goes to its own label through plain ToString, so -5 shows as "-5" and 1200 as
        /// "1200"; a stat missing from the switch changes nothing.
        /// </summary>
        public void SetStat(Kommun.Stats stat, int value)
        {
            switch (stat)
            {
                case Kommun.Stats.Invånare:
                    InvånareText.text = value.ToString();
                    break;
                case Kommun.Stats.InvånareMax:
                    InvånareMaxText.text = value.ToString();
                    break;
                case Kommun.Stats.Arbetare:
                    ArbetareText.text = value.ToString();
                    break;
                case Kommun.Stats.ArbetareMax:
                    ArbetareMaxText.text = value.ToString();
                    break;
                case Kommun.Stats.Turister:
                    TuristerText.text = value.ToString();
                    break;
                case Kommun.Stats.TuristerMax:
                    TuristerMaxText.text = value.ToString();
                    break;
                // The budget stats follow the same one-label-per-stat pattern as the population
                // stats above.
                case Kommun.Stats.In:
                    BudgetInText.text = value.ToString();
                    break;
                case Kommun.Stats.Ut:
                    BudgetUtText.text = value.ToString();
                    break;
                case Kommun.Stats.Resultat:
                    ResultatText.text = value.ToString();
                    break;
                case Kommun.Stats.Sparat:
                    SparatText.text = value.ToString();
                    break;
                case Kommun.Stats.Överskott:
                    ÖverskottText.text = value.ToString();
                    break;
                case Kommun.Stats.Reformutrymme:
                    ReformutrymmeText.text = value.ToString();
                    break;
                case Kommun.Stats.ReformutrymmeMax:
                    ReformutrymmeMaxText.text = value.ToString();
                    break;
            }
        }

        
    }

}
