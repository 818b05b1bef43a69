/*
 * Reads Unity touches each frame and forwards each one, by phase, to static C# events and then to
 * registered ITouchListener objects. The events and the listener list are static, so every
 * detector shares them. Each enabled detector dispatches every touch once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelsaLio.ULWP.TouchController
{
    public class TouchDetector : MonoBehaviour
    {
        public delegate void OnTouchStartCallback(Touch touch);

        public delegate void OnTouchContinuesCallback(Touch touch);

        public delegate void OnTouchFinishCallback(Touch touch);

        public static event OnTouchStartCallback OnTouchStart;
        public static event OnTouchContinuesCallback OnTouchContinues;
        public static event OnTouchFinishCallback OnTouchFinish;

        protected static List<ITouchListener> listeners = new List<ITouchListener>();

        // Update is called once per frame
        protected virtual void Update()
        {
            foreach (var touch in UnityEngine.Input.touches)
            {
                // Began starts a touch, Stationary and Moved continue it, and every other phase,
                // such as Ended or Canceled, finishes it.
                if (touch.phase == TouchPhase.Began)
                {
                    onTouchStart(touch);
                }
                else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    onTouchContinues(touch);
                }
                else
                {
                    onTouchFinish(touch);
                }
            }
        }

        /// <summary>
        /// Builds a touch from the mouse, with the pointer as position and the scroll-wheel delta
        /// as deltaPosition. All other fields keep their defaults.
        /// </summary>
        protected Touch mouseToTouch()
        {
            var touch = new Touch();
            touch.deltaPosition = UnityEngine.Input.mouseScrollDelta;
            touch.position = UnityEngine.Input.mousePosition;
            return touch;
        }

        protected void onTouchStart(Touch touch)
        {
            if (OnTouchStart != null)
            {
                OnTouchStart(touch);
            }

            // A listener must not register or unregister during this loop, since changing a List
            // while enumerating it throws InvalidOperationException.
            foreach (var listener in listeners)
            {
                listener.OnTouchStart(touch);
            }
        }

        protected void onTouchContinues(Touch touch)
        {
            if (OnTouchContinues != null)
            {
                OnTouchContinues(touch);
            }

            foreach (var listener in listeners)
            {
                listener.OnTouchContinues(touch);
            }
        }

        protected void onTouchFinish(Touch touch)
        {
            if (OnTouchFinish != null)
            {
                OnTouchFinish(touch);
            }

            foreach (var listener in listeners)
            {
                listener.OnTouchFinish(touch);
            }
        }

        public static void RegisterListener(ITouchListener listener)
        {
            // Duplicates are allowed: a listener added twice receives each call twice, and each
            // Remove drops one copy.
            listeners.Add(listener);
        }

        public static void UnregisterListener(ITouchListener listener)
        {
            listeners.Remove(listener);
        }
    }
}
