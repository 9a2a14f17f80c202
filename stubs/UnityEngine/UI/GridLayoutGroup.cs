// Stand-in for UnityEngine.UI.GridLayoutGroup: marks the object whose children are the grid's
// cells; it lays nothing out.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
    }
}
