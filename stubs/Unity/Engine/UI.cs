// Stand-in for Unity's UI (UnityEngine.UI) and TextMeshPro (TMPro) components: they keep their state and raise their events.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
    }

    public partial class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public partial class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public partial class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public partial class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float _value;

        /// <summary>
        /// Setting minValue or maxValue here leaves the stored value as it is; Unity's Slider
        /// clamps the value again when its range changes.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public RectTransform handleRect { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => _value;
            set
            {
                var old = _value;
                SetValueWithoutNotify(value);
                if (old != _value) onValueChanged.Invoke(_value);
            }
        }

        /// <summary>Clamps to the slider's range without raising onValueChanged.</summary>
        public void SetValueWithoutNotify(float input) => _value = Mathf.Clamp(input, minValue, maxValue);
    }
}

namespace TMPro
{
    using UnityEngine.UI;

    public partial class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = string.Empty;
    }

    public partial class TextMeshProUGUI : TMP_Text
    {
    }

    public partial class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                if (old != _text) onValueChanged.Invoke(_text);
            }
        }
    }
}
