// Stand-in for UnityEngine.TextMesh (3D text): keeps its text and colour, draws nothing.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }
}
