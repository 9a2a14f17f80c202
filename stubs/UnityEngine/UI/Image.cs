// Stand-in for UnityEngine.UI.Image: keeps its sprite and fill amount, draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        [SerializeField] private float m_FillAmount = 1f;

        /// <summary>0..1, clamped as in Unity.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
