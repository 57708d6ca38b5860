/*
 * A simple on-screen console: text typed into the input field is trimmed and added as a new entry
 * under the holder, either by the button or by the Return key. The field gets focus on enable and
 * is cleared on disable.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using ZENDARIX.Logic;
using ZENDARIX.Logic.Rules;

namespace ZENDARIX
{
    public class ConsoleManager : MonoBehaviour
    {
        public GameObject EntryPrefab;
        public Transform EntryHolder;
        public TMP_InputField inputField;

        public void OnMakeEntryButtonClicked()
        {
            Debug.Log("click");
            if (inputField.text != "")
            {
            	MakeEntry(inputField.text);
            	inputField.text = "";
            }
        }

        void Update()
        {
            // Focus is required so that Return pressed elsewhere doesn't post anything.
            if (Input.GetKeyDown(KeyCode.Return) && inputField.isFocused && inputField.text != "")
            {
				OnMakeEntryButtonClicked();               
            }
        }

        private void OnEnable()
        {
            inputField.Select();
        }

        private void OnDisable()
        {
            inputField.text = "";
        }

        private void MakeEntry(string code)
        {
			code = code.Trim();
			PostEntry(code);
        }

        /// <summary>
        /// Other code can post messages through this without the input field; the root of the entry
        /// prefab must carry a TextMeshProUGUI.
        /// </summary>
        public void PostEntry(string message)
        {
            GameObject entry = Instantiate(EntryPrefab, EntryHolder); 

            TextMeshProUGUI nameText = entry.GetComponent<TextMeshProUGUI>();
            nameText.text = message;

        }

    }
}
