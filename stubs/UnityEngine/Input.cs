// Stand-in for Unity's Input (no real engine here): the host feeds it (Press/Drag/Release/PressKey); what it feeds
// holds for the next frame and clears at that frame's end (the mouse position stays).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        private static readonly HashSet<KeyCode> FKeys = new HashSet<KeyCode>();

        /// Screen pixels, origin bottom left.
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode pKey) { return FKeys.Contains(pKey); }

        public static void Press(Vector2 pScreen) { Feed(pScreen, EventType.mouseDown); }
        public static void Drag(Vector2 pScreen) { Feed(pScreen, EventType.mouseDrag); }
        public static void Release(Vector2 pScreen) { Feed(pScreen, EventType.mouseUp); }
        public static void PressKey(KeyCode pKey) { FKeys.Add(pKey); }

        private static void Feed(Vector2 pScreen, EventType pType)
        {
            mousePosition = pScreen;
            Event.current.type = pType;
        }

        internal static void EndFrame()
        {
            FKeys.Clear();
            Event.current.type = EventType.Layout;
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
