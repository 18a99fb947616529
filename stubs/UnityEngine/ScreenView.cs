// Stand-in for Unity's renderer (no real engine here): a plain text view of what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class ScreenView
    {
        /// One line per active object that shows something (a component describes itself) and is on a UI layer (18-20)
        /// or inside the main camera's view and clip range: name, world position, layer, what it shows; then the last
        /// frame's GUI labels.
        public static string Describe()
        {
            Camera cam = Camera.main;
            if (cam == null) return "(no main camera)";
            Vector3 c = cam.transform.position;
            var sb = new StringBuilder();
            sb.AppendFormat("camera ({0:F2}, {1:F2}) size {2:F2} far {3}", c.x, c.y, cam.orthographicSize, cam.farClipPlane).AppendLine();
            foreach (GameObject g in Engine.SceneObjects)
            {
                if (!g.IsActiveForUpdate) continue;
                Vector3 p = g.transform.position;
                bool ui = g.layer >= 18 && g.layer <= 20;
                if (!ui && (Math.Abs(p.x - c.x) > cam.HalfWidth || Math.Abs(p.y - c.y) > cam.orthographicSize
                            || p.z - c.z < Camera.NEAR || p.z - c.z > cam.farClipPlane)) continue;
                List<string> shows = g.GetComponents<Component>().Where(Describes).Select(x => x.ToString()).Where(s => s.Length > 0).ToList();
                if (shows.Count == 0) continue;
                sb.AppendFormat("{0} ({1:F2}, {2:F2}, {3:F2}) L{4}: {5}", g.name, p.x, p.y, p.z, g.layer, string.Join("; ", shows)).AppendLine();
            }
            foreach (string label in GUI.Shown) sb.AppendLine(label);
            return sb.ToString();
        }

        private static bool Describes(Component pC)
        {
            return !(pC is Transform) && pC.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(Object);
        }
    }
}
