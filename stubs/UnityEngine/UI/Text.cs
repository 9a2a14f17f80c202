// Stand-in for UnityEngine.UI.Text: keeps its text (rich-text tags stay in the string), draws nothing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
