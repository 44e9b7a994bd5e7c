// Stand-in for the engine's UI components (UnityEngine.UI: Graphic, Text, Image, Button, Slider, LayoutElement; CanvasGroup), written from the callers in src/.
using System;
using UnityEngine.Events;

namespace UnityEngine {
    public sealed class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}

namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Image : MaskableGraphic { }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        // Interactable itself and not blocked by a CanvasGroup above it, as the engine checks before a press.
        public bool IsInteractable() {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent) {
                var g = t.GetComponent<CanvasGroup>();
                if (g && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
            }
            return true;
        }
    }

    public class Button : Selectable {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public RectTransform fillRect;
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => Set(value, true); }
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, m_Value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
        public void SetValueWithoutNotify(float v) => Set(v, false);
        void Set(float v, bool send) {
            v = Mathf.Clamp(v, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            bool changed = v != m_Value;
            m_Value = v;
            // The fill bar spans the slider's normalized value, as the engine lays it out.
            if (fillRect) fillRect.anchorMax = new Vector2(normalizedValue, fillRect.anchorMax.y);
            if (changed && send) onValueChanged.Invoke(v);
        }
        void OnEnable() => Set(m_Value, false);
    }

    public class LayoutElement : MonoBehaviour {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
    }
}
