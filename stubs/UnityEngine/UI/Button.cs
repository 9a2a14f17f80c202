// Stand-in for UnityEngine.UI.Button: a clickable UI element; here it only keeps enabled.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }
}
