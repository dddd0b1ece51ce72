// Stand-in for Unity's UI (UnityEngine.UI and UnityEngine.Events): texts, images, sliders, buttons
// and input fields as plain state. The console host presses buttons, moves sliders and fills
// fields by object name; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners as target and method, so Instantiate can point them at the copy.</summary>
    public abstract class UnityEventBase : IRemap
    {
        readonly List<(object target, MethodInfo method)> calls = new List<(object, MethodInfo)>();
        protected void Add(Delegate d) => calls.Add((d.Target, d.Method));
        protected void Fire(params object[] args)
        {
            foreach (var (target, method) in calls.ToList()) method.Invoke(target, args);
        }
        object IRemap.Remap(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.calls.AddRange(calls.Select(c => (remap(c.target), c.method)));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Fire();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Fire(arg0);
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

    public class Image : Graphic { }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value, m_Min, m_Max = 1;

        public float minValue { get => m_Min; set { m_Min = value; this.value = m_Value; } }
        public float maxValue { get => m_Max; set { m_Max = value; this.value = m_Value; } }
        /// <summary>Clamped to the range; a change fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_Min, m_Max);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
