// Stand-in for UnityEngine.EventSystems: pointer handler interfaces, event data, the EventSystem, input
// modules (BaseInputModule.Process is called once per frame by EngineLoop for each enabled module) and
// PhysicsRaycaster (a marker on the camera; the gaze module casts Physics rays itself).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>The scene's event system; current is the last one enabled.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        protected void OnEnable()
        {
            current = this;
        }

        protected void OnDisable()
        {
            if (current == this) current = null;
        }
    }

    public abstract class BaseInputModule : MonoBehaviour
    {
        /// <summary>Called by EngineLoop once per frame, before Update, while the module is enabled and active.</summary>
        public abstract void Process();
    }

    /// <summary>Touch input: there are no touches here, so it does nothing.</summary>
    public class TouchInputModule : BaseInputModule
    {
        public override void Process()
        {
        }
    }

    public class PhysicsRaycaster : MonoBehaviour
    {
    }
}
