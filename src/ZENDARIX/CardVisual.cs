/*
 * Shows one card's data on a UI prefab and handles the player's pointer input on it.
 * VisualiseCardAsset fills the front-face texts, picture, rules and attribute panel from a
 * CardAsset and picks which face is shown; SetAttribute and AddCounter later overwrite single
 * values when queued visual commands run. Dragging works only while place is Hand: OnBeginDrag
 * enlarges the card and lifts its Canvas sorting, OnDrag follows the pointer, and OnEndDrag
 * raycasts under the pointer, passes every UniqueIDHolder it hits to GameClient.RequestEndDrag,
 * then snaps the card back. A right click on a face-up card opens a preview.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using ZENDARIX.Logic;
using ExitGames.Client.Photon.StructWrapping;


namespace ZENDARIX
{
    public class CardVisual : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, ZENDARIX.UI.IClickable
    {
        /// <summary>
        /// Scale factor used while dragging; a card at scale 1 grows to 1.2 and OnEndDrag puts back
        /// the saved originalScale.
        /// </summary>
        float draggingSizeEnhancement = 1.2f;
        /// <summary>
        /// Set only in OnBeginDrag when a drag is allowed; OnDrag moves the card only while this is
        /// true.
        /// </summary>
        bool isDragging = false;
        /// <summary>
        /// Scale saved at drag start so the enlargement can be undone; reset to one after each
        /// left-button drag end.
        /// </summary>
        Vector3 originalScale;

        public enum Orientation
        {
            Portrait,
            Landscape            
        }
        public enum Placement
        {
            None,
            Deck,
            Hand,
            Table

        }

        public Orientation orientation;
        /// <summary>
        /// Only Hand makes the card draggable; the commands that move a card set this when it
        /// arrives.
        /// </summary>
        public Placement place;


        /// <summary>
        /// True while the front face is active; it also gates the right-click preview.
        /// </summary>
        public bool isVisible = false;

        [Header("References")]
        public GameObject CardFront;
        public GameObject CardBack;
        /// <summary>
        /// Anchors where other cards can be placed on this card; GetNextSlot hands out the first
        /// empty one.
        /// </summary>
        public Transform[] slots;

        [Header("Card Base")]
        public TextMeshProUGUI TitleText;
        public Image PhotoImage;
        public TextMeshProUGUI BaseClassText;
        public TextMeshProUGUI SubclassText;
        public TextMeshProUGUI RulesText;

        [Header("Attributes")]
        public GameObject AttributePanelOmråde;
        public GameObject AttributePanelByggnad;

        [Header("Område")]
        public TextMeshProUGUI Omr_TomterText;
        public TextMeshProUGUI Omr_AttraktivText;
        public TextMeshProUGUI Omr_TurismText;

        [Header("Byggnad")]
        public TextMeshProUGUI Byg_BostäderText;
        public TextMeshProUGUI Byg_ArbetenText;
        public TextMeshProUGUI Byg_UnderhållText;



        [Header("Information")]
        public TextMeshProUGUI ArtistNameText;
        public TextMeshProUGUI GenerationText;
        public TextMeshProUGUI IDNRText;

        [Header("Counters")]
        public GameObject InvånareCounter;
        public TextMeshProUGUI InvånareAmountText;
        public GameObject ArbetareCounter;
        public TextMeshProUGUI ArbetareAmountText;
        public GameObject TuristerCounter;
        public TextMeshProUGUI TuristerAmountText;

        /// <summary>
        /// Both faces are toggled first, so a face-down card still gets every text filled behind
        /// its back face. The asset must carry at least one subclass, since Subclasses[0] is read
        /// directly.
        /// </summary>
        public void VisualiseCardAsset(CardAsset card, bool visible = false)
        {
            isVisible = visible;
            CardFront.SetActive(isVisible);
            CardBack.SetActive(!isVisible);


            // Text Componenter
            TitleText.text = card.Card_Name;

            // Photo Componenter
            PhotoImage.sprite = card.Photo;

            // Card Base
            BaseClassText.text = card.Base_Class.ToString();
            // Turns on the Område or Byggnad attribute panel to match the base class; for any
            // other class both panels keep their current state.
            SetAttributesPanel(card.Base_Class);
            SubclassText.text = card.Subclasses[0].name;


            // Card Rules
            RulesText.text = "";
            // The text is cleared first so rules from an earlier asset do not remain; each
            // description gets its own line, so rules A and B give "A\nB\n".
            if(card.rules != null && card.rules.Count > 0)
            {
                foreach(var rule in card.rules)
                {
                    RulesText.text += rule.Description() + "\n";
                    Debug.Log("Writing rule description");
                }
            }


            //Card Attribut
            foreach (Attribute attr in card.Attributes.Keys)
            {                
                // An attribute with no branch in SetAttribute leaves the card unchanged.
                SetAttribute(attr, card.Attributes[attr]);
            }

           

            //Card Information
            ArtistNameText.text = card.Artist;
            GenerationText.text = card.Generation;
            IDNRText.text = card.IDnr.ToString();


        
        }

        public void SetVisible(bool isVisible)
        {
            this.isVisible = isVisible;
            CardFront.SetActive(isVisible);
            CardBack.SetActive(!isVisible);
        }


        /// <summary>
        /// True only while place is Hand, so cards in the deck or on the table cannot be dragged.
        /// </summary>
        public bool isDragable()
        {
            if (place == Placement.Hand)
            {
                return true; 
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Answer given to the IClickable interface; it is the same as isDragable.
        /// </summary>
        public bool CanDrag()
        {
            return isDragable();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only right clicks on a face-up card open the preview, so a face-down card reveals
            // nothing.
            if(isVisible && eventData.button == PointerEventData.InputButton.Right)
            {                
                PreviewManager.instance.PreviewCard(this);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if(eventData.button == PointerEventData.InputButton.Left && isDragable())
            {
                // The card's own Canvas draws above its siblings while it moves.
                GetComponent<Canvas>().overrideSorting = true;
                originalScale = gameObject.transform.localScale;
                gameObject.transform.localScale = originalScale * draggingSizeEnhancement;
                isDragging = true;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (isDragging)
            {
                // Follows the pointer by writing its screen position straight into the transform
                // position.
                gameObject.transform.position = eventData.position;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Any left-button end runs this block, even if the drag never started, so the card is
            // still snapped back; its scale is restored only after a drag that started.
            if (eventData.button == PointerEventData.InputButton.Left)
            { 
                GetComponent<Canvas>().overrideSorting = false;

                // A new event at the release point is raycast through all raycasters; each hit
                // carrying a UniqueIDHolder, which may include this card itself, becomes its own
                // RequestEndDrag call with this card's holder as the source.
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.position = eventData.position;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(ped, results);
                foreach (var res in results)
                {
                    UniqueIDHolder target = null;
                    if (res.gameObject.TryGetComponent<UniqueIDHolder>(out target) == true  )
                    {                        
                        GameClient.instance.RequestEndDrag(GetComponent<UniqueIDHolder>(), target);
                    }
                }

                if (isDragging) gameObject.transform.localScale = originalScale;
                // The card returns to its parent's origin whatever the drop hit.
                gameObject.transform.localPosition = Vector3.zero;
                originalScale = Vector3.one;
                isDragging = false;
            }
            
        }

        /// <summary>
        /// Gets first slot where slot childCount == 0 (has no children), returns null if no empty slot.
        /// </summary>
        public Transform GetNextSlot()
        {
            // Slots are checked in array order, so the lowest-index empty slot is returned.
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].childCount <= 0)
                {
                    return slots[i];
                }
            }
            return null;
        }

        private void Update()
        {

        }



        public void SetAttribute(Attribute attr, int value)
        {

            // Each branch looks an attribute up by name in Attribute.allAttributes; an attribute
            // that matches none of them changes nothing.
            if(attr == Attribute.allAttributes["Bostäder"])
            {
                Byg_BostäderText.text = value.ToString();
            }
            else if(attr == Attribute.allAttributes["Arbeten"])
            {
                Byg_ArbetenText.text = value.ToString();
            }
            else if (attr == Attribute.allAttributes["Underhåll"])
            {
                Byg_UnderhållText.text = value.ToString();
            }
            else if(attr == Attribute.allAttributes["Tomter"])
            {
                Omr_TomterText.text = value.ToString();
            }
            else if( attr == Attribute.allAttributes["Attraktiv"])
            {
                Omr_AttraktivText.text = value.ToString();
            }
            else if(attr == Attribute.allAttributes["Turism"])
            {
                Omr_TurismText.text = value.ToString();
            }

            else if(attr == Attribute.allAttributes["LedigaTomter"])
            {
                // LedigaTomter reuses the Tomter label and turns it red; no other branch resets
                // the color, so the label stays red when Tomter is written later.
                Omr_TomterText.text = value.ToString();
                Omr_TomterText.color = Color.red;
            }

        }

        /// <summary>
        /// The badge for a stat is switched on at its first use, and later calls only overwrite the
        /// number; a stat other than these three does nothing.
        /// </summary>
        public void AddCounter(Kommun.Stats stat, int amount)
        {
            switch(stat)
            {
                case Kommun.Stats.Arbetare:
                    if (!ArbetareCounter.activeSelf)
                    {
                        ArbetareCounter.SetActive(true);
                    }                    
                    ArbetareAmountText.text = amount.ToString();
                    break;
                case Kommun.Stats.Invånare:
                    if (!InvånareCounter.activeSelf)
                    {
                        InvånareCounter.SetActive(true);
                    }
                    InvånareAmountText.text = amount.ToString();
                    break;
                case Kommun.Stats.Turister:
                    if (!TuristerCounter.activeSelf)
                    {
                        TuristerCounter.SetActive(true);
                    }
                    TuristerAmountText.text = amount.ToString();
                    break;
            }
        }

        void SetAttributesPanel(Card_BaseClass baseClass)
        {
            // Område is tested first, and after a match exactly one of the two panels is active.
            if (baseClass.IsType<Område>())
            {
                AttributePanelByggnad.SetActive(false);
                AttributePanelOmråde.SetActive(true);
            }
            else if (baseClass.IsType<Byggnad>())
            {
                AttributePanelByggnad.SetActive(true);
                AttributePanelOmråde.SetActive(false);
            }
        }

    }
}
