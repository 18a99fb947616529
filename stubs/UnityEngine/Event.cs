// Stand-in for Unity's Event (no real engine here): one shared event object holding this frame's mouse event, fed by Input.
namespace UnityEngine
{
    public class Event
    {
        private static readonly Event FCurrent = new Event();

        public EventType type = EventType.Layout;

        public static Event current { get { return FCurrent; } }
    }
}
