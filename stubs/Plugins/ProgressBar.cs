// Replacement for the ProgressBar asset (ProgressBarBehaviour, Utils.OnCompleteEvent): only what the game's scripts call.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ProgressBar
{
    public static class Utils
    {
        /// <summary>Persistent listeners called when a bar becomes full.</summary>
        [Serializable]
        public class OnCompleteEvent : UnityEvent
        {
        }
    }

    /// <summary>
    /// A bar whose Value runs from 0 to 100 (IncrementValue(4) five times a second fills it in
    /// about five seconds). Each time Value reaches 100 from below, OnCompleteMethods is invoked
    /// once. The shown fill (m_FillerSize, 0..1) follows Value and SetFillerSize sets it.
    /// </summary>
    public class ProgressBarBehaviour : MonoBehaviour
    {
        public const float MaxValue = 100f;

        public Utils.OnCompleteEvent OnCompleteMethods = new Utils.OnCompleteEvent();

        [SerializeField] private float m_Value;
        [SerializeField] private float m_FillerSize;

        public float Value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, 0f, MaxValue);
                if (v == m_Value) return;
                bool reachesFull = m_Value < MaxValue && v >= MaxValue;
                m_Value = v;
                m_FillerSize = v / MaxValue;
                if (reachesFull && OnCompleteMethods != null) OnCompleteMethods.Invoke();
            }
        }

        public void IncrementValue(float inc)
        {
            Value = m_Value + inc;
        }

        /// <summary>Shows the bar filled to fraction size (0..1) without changing Value.</summary>
        public void SetFillerSize(float size)
        {
            m_FillerSize = Mathf.Clamp01(size);
        }
    }
}
