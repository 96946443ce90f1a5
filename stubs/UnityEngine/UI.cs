// A plain stand-in for the Unity engine: UI elements and their events, as src/, example/ and
// tests/ call them. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class CanvasRenderer
    {
        float from = 1, to = 1, duration;
        double start;
        bool realTime;

        public void SetAlpha(float alpha)
        {
            from = to = alpha;
            duration = 0;
        }

        /// <summary>
        /// During a fade the alpha moves linearly from its value to the target.
        /// </summary>
        public float GetAlpha()
        {
            double now = realTime ? Host.realTime : Host.time;
            return duration > 0 ? from + (to - from) * Mathf.Clamp01((float)((now - start) / duration)) : to;
        }

        internal void Fade(float alpha, float duration, bool ignoreTimeScale)
        {
            from = GetAlpha();
            to = alpha;
            realTime = ignoreTimeScale;
            start = ignoreTimeScale ? Host.realTime : Host.time;
            this.duration = duration;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;

        public void AddListener(Action call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            listeners?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        Action<T0> listeners;

        public void AddListener(Action<T0> call)
        {
            listeners += call;
        }

        public void RemoveAllListeners()
        {
            listeners = null;
        }

        public void Invoke(T0 arg0)
        {
            listeners?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Component
    {
        public CanvasRenderer canvasRenderer = new CanvasRenderer();

        /// <summary>
        /// Over duration seconds of game time, or of real time when ignoreTimeScale.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Component
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// Setting a different value invokes onValueChanged with it.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue = 1;
    }
}
