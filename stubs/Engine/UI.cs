// Stand-in for the engine's UI components (UnityEngine.UI: Graphic, Text, Image, Button, Slider, LayoutElement; CanvasGroup), written from the callers in src/.
using UnityEngine.Events;

namespace UnityEngine {
    public sealed class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true;
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        // Interactable itself and not blocked by a CanvasGroup above it, as the engine checks before a press.
        public bool IsInteractable() {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent) {
                var g = t.GetComponent<CanvasGroup>();
                if (g && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable {
        float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class LayoutElement : MonoBehaviour {
        public bool ignoreLayout;
    }
}
