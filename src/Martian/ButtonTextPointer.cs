using UnityEngine;
using UnityEngine.UI;

namespace Martian
{
    /// <summary>
    /// Colours its button's text disabledClr while the button is not interactable.
    /// </summary>
    public class ButtonTextPointer : MonoBehaviour
    {
        public Color disabledClr = Color.grey;

        private Button btn;
        private Text txt;
        private Color enabledClr;

        void Awake()
        {
            btn = GetComponent<Button>();
            txt = GetComponentInChildren<Text>();
            enabledClr = txt.color;
        }

        void LateUpdate()
        {
            txt.color = btn.interactable ? enabledClr : disabledClr;
        }
    }
}
