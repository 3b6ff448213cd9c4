// Stand-in for Unity's UI package (not Unity's code): only what the scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            /// <summary>
            /// An exception from a listener is logged, as the engine's event system does.
            /// </summary>
            public void Invoke()
            {
                foreach (Action call in listeners)
                {
                    try
                    {
                        call();
                    }
                    catch (Exception e)
                    {
                        EngineLoop.LogException(e);
                    }
                }
            }
        }
    }

    /// <summary>
    /// value stays within minValue..maxValue.
    /// </summary>
    public class Slider : Behaviour
    {
        float min, max = 1f, current;

        public float minValue
        {
            get { return min; }
            set { min = value; this.value = current; }
        }

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, min, max); }
        }
    }
}
