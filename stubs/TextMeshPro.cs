// Plain stand-in for TextMesh Pro (TMPro), which can't be had here: text holders that render nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_InputField : MonoBehaviour
    {
        static TMP_InputField focused;
        public string text = "";

        public bool isFocused => focused == this && gameObject.activeInHierarchy;

        public void Select() => focused = this;
    }
}
