// Stand-in for the Unity engine's UI (UnityEngine.UI, TextMesh Pro): the widgets keep their values
// and raise their change events; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float _fillAmount = 1f;
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// The body is empty in this stub; in Unity it resizes the image's RectTransform to the
        /// sprite's native size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float _value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set
            {
                // The range is fixed at 0 to 1 here; Unity's Slider clamps to its own minValue and
                // maxValue.
                var v = Mathf.Clamp(value, 0f, 1f);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        internal override Component Clone()
        {
            var c = (Slider)base.Clone();
            c.onValueChanged = new UnityEvent<float>();
            return c;
        }
    }

    public class Toggle : Selectable
    {
        bool _isOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (value == _isOn) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component Clone()
        {
            var c = (Toggle)base.Clone();
            c.onValueChanged = new UnityEvent<bool>();
            return c;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
