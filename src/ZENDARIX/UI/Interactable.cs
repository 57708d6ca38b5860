/*
 * Drag handler built on EventTrigger. A pointer press starts the drag when the owning IClickable's
 * CanDrag allows it, Update then moves the object to the mouse every frame, and releasing the
 * pointer stops it. Nothing here moves the object back after a release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZENDARIX.UI
{
    public class Interactable : EventTrigger
    {
        Camera cam;
        bool isDragging = false;
        public IClickable owner;
        public Vector2 oldPosition;

        private void Awake()
        {
            cam = Camera.main;
            owner = GetComponent<IClickable>();
        }

        private void Update()
        {
            if(isDragging == true)
            {
                Drag();
            }
        }

        /// <summary>
        /// Uses the mouse's screen pixel coordinates as the world position, once each frame while
        /// dragging.
        /// </summary>
        void Drag()
        {
            transform.position =  new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // owner is the IClickable on this object, taken in Awake.
            if (owner.CanDrag())
            {
                Debug.Log("Started dragging");
                isDragging = true;
            }  
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if(isDragging == true)
            {
                Debug.Log("Ended dragging");
            }            
            isDragging = false;
        }
    }
}
