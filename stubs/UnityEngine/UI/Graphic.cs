// Stand-in for UnityEngine.UI.Graphic (base of UI Text and Image): keeps its colour, draws nothing.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>The object's transform (UI objects have no separate RectTransform here).</summary>
        public Transform rectTransform
        {
            get { return transform; }
        }
    }
}
