// Stand-in for UnityEngine.UI.Slider: keeps a value clamped to minValue..maxValue, draws nothing.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; m_Value = Clamp(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; m_Value = Clamp(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Clamp(value); }
        }

        private float Clamp(float v)
        {
            float lo = System.Math.Min(m_MinValue, m_MaxValue);
            float hi = System.Math.Max(m_MinValue, m_MaxValue);
            return v < lo ? lo : (v > hi ? hi : v);
        }
    }
}
