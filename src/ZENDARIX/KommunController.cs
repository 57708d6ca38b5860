/*
 * Holds one player's panel references and sends its button presses to the game client, tagged with
 * ActorNr. The Set methods only write the name texts and the avatar sprite; queued commands such
 * as SetStat reach statPanelManager through this object.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon.StructWrapping;
using ExitGames.Client.Photon;
using TMPro;

namespace ZENDARIX
{
    public class KommunController : MonoBehaviour
    {
        /// <summary>
        /// Photon actor number of the player this panel belongs to; it is sent with draw and
        /// end-turn requests.
        /// </summary>
        public int ActorNr;

        [Header("References")]
        public HandVisual handVisual;
        public DeckVisual deckVisual;
        public StatPanelManager statPanelManager;
        public PlatsVisual[] PlatserToLoad;

        [Header("KommunInfo")]
        public TextMeshProUGUI KommunName;
        public TextMeshProUGUI MayorName;
        public Image MayorAvatar;

        public void SetMayorName(string newName)
        {
            MayorName.text = newName;
        }

        public void SetKommunName(string newName)
        {
            KommunName.text = newName;
        }

        public void SetAvatar(Sprite spr)
        {
            Debug.Log("Setting avatar to " + spr.name);
            MayorAvatar.sprite = spr;
        }

        public void OnDrawButtonClicked()
        {
            GameManager.instance.client.RequestDraw(ActorNr);
        }

        public void OnEndTurnButtonClicked()
        {
            GameManager.instance.client.RequestEndTurn(ActorNr);
        }
    }
}
