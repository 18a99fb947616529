// Stand-in for Unity's EventType (no real engine here): the mouse events the code reads, and Layout when there is no input.
namespace UnityEngine
{
    public enum EventType { mouseDown = 0, mouseUp = 1, mouseDrag = 3, Layout = 8 }
}
