using UnityEngine;


namespace ZENDARIX
{
    /// <summary>
    /// Lays out a player's hand, one card per slot, spread evenly across the panel width.
    /// </summary>
    public class HandVisual : MonoBehaviour
    {

        public Transform[] slots;

        public float width;
        // Start is called before the first frame update
        void Start()
        {
            // Width is read once at start, so resizing the panel later does not respace the hand.
            width = GetComponent<RectTransform>().sizeDelta.x;           
        }

        /// <summary>
        /// Gets first free hand SLOT
        /// </summary>
        /// <returns> -1 if there is no free slot</returns>
        public int GetNextFreeSlotId()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].childCount == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets first free hand SLOT
        /// </summary>
        /// <returns>Null if there is no free slot</returns>
        public Transform GetNextFreeSlot()
        {
            int slotId = GetNextFreeSlotId();
            if(slotId == -1)
            {
                return null;
            }
            return slots[slotId];
        }


        /// <summary>
        /// Adds a card to the first free slot
        /// </summary>
        public void AddCard(CardVisual cv)
        {
            // Assumes a free slot exists; a full hand gives index -1 and throws.
            Transform t = slots[GetNextFreeSlotId()];
            t.gameObject.SetActive(true);
            cv.transform.SetParent(t);                   
            UpdateHand();
        }

        /// <summary>
        /// Spreads out all cards, making sure they are all visible, turns off empty slots
        /// </summary>
        public void UpdateHand()
        {
            // Starting at 1 leaves gaps at both ends; 3 cards in a 600-wide hand give diff 150 and
            // positions 150, 300, 450.
            int cardsInHand = 1; //Start at 1 to skip first card, making consistent spacing 
            foreach (var slot in slots)
            {
                if (slot.childCount == 0)
                {                 
                    // Empty slots are parked at the centre and hidden so the second pass skips
                    // them.
                    slot.localPosition = new Vector3(width / 2, 0, 0);
                    slot.gameObject.SetActive(false);
                }
                else
                {
                    cardsInHand++;
                    slot.gameObject.SetActive(true);
                }
            }
            float diff = width / cardsInHand;
            int count = 1;
            foreach (var slot in slots)
            {
                if (!slot.gameObject.activeSelf)
                {
                    continue;
                }
                slot.localPosition = new Vector3(diff * count, 0, 0);
                count++;

            }

        }

    }

}
