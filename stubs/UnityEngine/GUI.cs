// Stand-in for Unity's GUI (no real engine here): labels drawn in a frame's OnGUI are kept for the screen view.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static List<string> FDrawing = new List<string>();
        internal static List<string> Shown = new List<string>();

        public static void Label(Rect pPosition, string pText) { FDrawing.Add(string.Format("label ({0}, {1}) {2}", pPosition.x, pPosition.y, pText)); }

        internal static void EndFrame()
        {
            Shown = FDrawing;
            FDrawing = new List<string>();
        }
    }
}
