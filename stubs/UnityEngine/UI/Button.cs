// Stand-in for UnityEngine.UI.Button: a clickable UI element; here it only keeps enabled and its
// click listeners (nothing clicks it but code).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
