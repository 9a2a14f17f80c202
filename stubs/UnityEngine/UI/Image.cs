// Stand-in for UnityEngine.UI.Image: keeps its sprite, draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
