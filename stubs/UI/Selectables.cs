// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Slider, Dropdown).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // A disabled-for-interaction CanvasGroup on this object or a parent blocks it, as in Unity.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            // Unity stops this walk at a group with ignoreParentGroups set. This stub's
            // CanvasGroup has no such flag, so every group up to the root counts.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                        return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }

        /// <summary>
        /// Unity presses only for the left mouse button. This stub ignores eventData, so any button
        /// presses.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } }
        }

        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return minValue == maxValue ? 0f : Mathf.Clamp01((value - minValue) / (maxValue - minValue)); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        // A touch or drag moves the value to the touched point along the slider's rect, min at its left edge.
        public virtual void OnPointerDown(PointerEventData eventData) { UpdateDrag(eventData); }
        public virtual void OnDrag(PointerEventData eventData) { UpdateDrag(eventData); }

        /// <summary>
        /// Unity measures against the fill or handle area's parent rect, follows the slider's
        /// direction and takes only the left button. This stub uses its own rect, left to right,
        /// for any button.
        /// </summary>
        void UpdateDrag(PointerEventData eventData)
        {
            RectTransform rect = transform as RectTransform;
            if (!IsActive() || !IsInteractable() || rect == null)
                return;
            normalizedValue = (rect.InverseTransformPoint(eventData.position).x - rect.rect.x) / rect.rect.width;
        }

        /// <summary>
        /// Unlike Unity's Set, no fill or handle moves here; only the stored value and the event
        /// change.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
                newValue = Mathf.Round(newValue);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                m_OnValueChanged.Invoke(newValue);
        }
    }

    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [System.Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        // Shows the chosen option's text.
        public Text captionText;

        // As in Unity: with no options, or the same value, nothing happens.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0)
                    return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                if (captionText != null)
                    captionText.text = options[m_Value].text;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
