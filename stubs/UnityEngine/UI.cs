// Stand-in for the Unity engine, not Unity's code: the UI parts and events, with only the members
// that the game's scripts, the start and the tests call. Nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        /// <summary>The object must have been made with a RectTransform.</summary>
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : Behaviour
    {
        /// <summary>Becomes the current selection, which Submit clicks when it is a Button.</summary>
        public void Select() { Host.s_Selected = this; }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Held in 0..1; a changed value fires onValueChanged.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, 0, 1);
                if (value != m_Value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction m_Calls;

        public void AddListener(UnityAction call) { m_Calls += call; }

        public void Invoke()
        {
            if (m_Calls != null)
            {
                m_Calls();
            }
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> m_Calls;

        public void AddListener(UnityAction<T0> call) { m_Calls += call; }

        public void Invoke(T0 arg0)
        {
            if (m_Calls != null)
            {
                m_Calls(arg0);
            }
        }
    }
}
