/*
 * Shows a titled message for a given number of seconds, then hides it and runs an optional
 * callback once. Update counts life down every frame; StartTurn passes a callback so its command
 * finishes only after the popup closes.
 */
using System;
using UnityEngine;
using TMPro;

namespace ZENDARIX.UI
{
    public class PopUpManager : MonoBehaviour
    {
        public TextMeshProUGUI PopUpTitleText;
        public TextMeshProUGUI PopUpMessageText;
        public GameObject PopUpPanel;

        public float life;

        public Action OnFinished;

        public void DisplayMessage(string title, string message, float life, Action callback = null)
        {
            PopUpTitleText.text = title;
            PopUpMessageText.text = message;
            this.life = life;
            // A null callback keeps any callback stored earlier instead of clearing it.
            if(callback != null)
            {
                OnFinished = callback;
            }

            PopUpPanel.SetActive(true);
        }
        
        private void Update()
        {
            // With life 3, the panel hides on the first frame life drops below zero, about 3
            // seconds later. After Clear, life goes negative on the next frame, so a pending
            // callback still runs.
            if(life >= 0)
            {
                life -= Time.deltaTime;
            }
            else
            {
                life = 0;
                PopUpPanel.SetActive(false);
                if(OnFinished != null)
                {
                    OnFinished.Invoke();
                    OnFinished = null;
                }
            }
        }

        public void Clear()
        {
            life = 0;
            PopUpPanel.SetActive(false);
        }
    }

}
