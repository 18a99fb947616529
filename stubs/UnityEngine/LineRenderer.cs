// Stand-in for Unity's LineRenderer (no real engine here): keeps the material, points, widths and colours it is given.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Derives straight from Component in this stub; Unity's LineRenderer is a Renderer.
    /// </summary>
    public class LineRenderer : Component
    {
        public Material material;
        private Vector3[] FPositions = new Vector3[2];
        private Color FStartColor = Color.white, FEndColor = Color.white;
        private float FStartWidth = 1, FEndWidth = 1;

        public void SetVertexCount(int pCount) { Array.Resize(ref FPositions, pCount); }
        public void SetPosition(int pIndex, Vector3 pPosition) { FPositions[pIndex] = pPosition; }
        public void SetColors(Color pStart, Color pEnd) { FStartColor = pStart; FEndColor = pEnd; }
        public void SetWidth(float pStart, float pEnd) { FStartWidth = pStart; FEndWidth = pEnd; }

        public override string ToString()
        {
            return "line " + string.Join("-", FPositions.Select(p => ((Vector2)p).ToString())) + string.Format(" w{0:F2}/{1:F2} {2}/{3}", FStartWidth, FEndWidth, FStartColor, FEndColor);
        }
    }
}
