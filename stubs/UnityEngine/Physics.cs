// Stand-in for Unity's physics (no real engine here): bodies move in steps of 0.02 s, and colliders on layers that
// may meet (002_part/ProjectSettings/Physics.json) that begin to overlap in the x-y plane raise OnTriggerEnter or
// OnCollisionEnter; a colliding body bounces (PhysicMaterial).
// Physics.json: { "ignore": { "0": [8, 9] }, "only": { "22": [10], "21": [] } }: "ignore" lists pairs that never
// meet, "only" the sole layers a layer meets (none for []); every other pair meets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Physics
    {
        private const float GRAVITY = -9.81f, STEP = 0.02f;
        private static bool[,] FNoContact;
        private static HashSet<(int, int)> FPairs = new HashSet<(int, int)>();

        /// A collider seen in the x-y plane: a circle (C, R) or a box (C, half sides A and B).
        internal struct Shape
        {
            public Vector3 C, A, B;
            public float R;
            public bool Box;
        }

        /// <summary>
        /// Drops z, so every overlap test here works in the x-y plane only and objects apart only
        /// in depth still touch, unlike Unity, whose physics tests in three dimensions.
        /// </summary>
        internal static Vector3 Flat(Vector3 pV) { return new Vector3(pV.x, pV.y, 0); }

        internal static void Reset()
        {
            FNoContact = null;
            FPairs.Clear();
        }

        private static bool Meet(int pA, int pB)
        {
            if (FNoContact == null) FNoContact = ReadSettings();
            return !FNoContact[pA & 31, pB & 31];
        }

        private static bool[,] ReadSettings()
        {
            var no = new bool[32, 32];
            string file = Path.Combine(Path.GetDirectoryName(Resources.Root.TrimEnd('/', '\\')) ?? ".", "ProjectSettings", "Physics.json");
            if (!File.Exists(file)) return no;
            JsonElement root = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (root.TryGetProperty("ignore", out JsonElement ignore))
            {
                foreach (JsonProperty p in ignore.EnumerateObject())
                    foreach (JsonElement l in p.Value.EnumerateArray()) no[int.Parse(p.Name), l.GetInt32()] = no[l.GetInt32(), int.Parse(p.Name)] = true;
            }
            if (root.TryGetProperty("only", out JsonElement only))
            {
                foreach (JsonProperty p in only.EnumerateObject())
                {
                    int a = int.Parse(p.Name);
                    var keep = p.Value.EnumerateArray().Select(l => l.GetInt32()).ToList();
                    for (int b = 0; b < 32; b++) if (!keep.Contains(b)) no[a, b] = no[b, a] = true;
                }
            }
            return no;
        }

        /// One frame of pDt scaled seconds, in equal steps of at most 0.02 s.
        internal static void Step(float pDt)
        {
            if (pDt <= 0) return;
            // A frame is cut into equal steps of at most 0.02 s: 0.05 s gives ceil(2.5) = 3 steps
            // of about 0.0167 s, and the tolerance keeps 0.04 s at 2 steps. Unity instead runs
            // whole steps of Time.fixedDeltaTime and carries the remainder to later frames.
            int n = Math.Max(1, (int)Math.Ceiling(pDt / STEP - 1e-3f));
            for (int i = 0; i < n; i++)
            {
                foreach (GameObject g in Engine.SceneObjects)
                {
                    if (!g.IsActiveForUpdate) continue;
                    foreach (Rigidbody b in g.GetComponents<Rigidbody>())
                    {
                        if (b.IsSleeping()) continue;
                        if (b.useGravity) b.Velocity.y += GRAVITY * pDt / n;
                        b.transform.position += b.Velocity * (pDt / n);
                    }
                }
                Contacts();
            }
        }

        private static void Contacts()
        {
            var cols = new List<(Collider C, Rigidbody B, Shape S)>();
            foreach (GameObject g in Engine.SceneObjects)
            {
                if (!g.IsActiveForUpdate) continue;
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    Rigidbody b = c.Body();
                    if (b == null || b.detectCollisions) cols.Add((c, b, c.Shape()));
                }
            }
            var now = new HashSet<(int, int)>();
            var enter = new List<(Collider A, Rigidbody BodyA, Collider B, Rigidbody BodyB, Vector3 N)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var a = cols[i];
                    var b = cols[j];
                    if ((a.B == null && b.B == null) || !Meet(a.C.gameObject.layer, b.C.gameObject.layer)) continue;
                    if (!Overlap(a.S, b.S, out Vector3 n)) continue;
                    var key = (a.C.GetInstanceID(), b.C.GetInstanceID());
                    now.Add(key);
                    // Only pairs missing from the last step's set count, so each touch gives one
                    // enter message; Unity also sends Stay and Exit messages, which nothing here
                    // raises.
                    if (!FPairs.Contains(key)) enter.Add((a.C, a.B, b.C, b.B, n));
                }
            }
            FPairs = now;
            foreach (var e in enter)
            {
                GameObject ga = e.A.gameObject, gb = e.B.gameObject;
                if (!ga.IsActiveForUpdate || !gb.IsActiveForUpdate || e.A.FDestroyed || e.B.FDestroyed) continue;
                if (e.A.isTrigger || e.B.isTrigger)
                {
                    ga.SendMessage("OnTriggerEnter", e.B, SendMessageOptions.DontRequireReceiver);
                    gb.SendMessage("OnTriggerEnter", e.A, SendMessageOptions.DontRequireReceiver);
                    continue;
                }
                float bounce = Bounciness(e.A.material, e.B.material);
                Bounce(e.BodyA, e.N, bounce);
                Bounce(e.BodyB, -e.N, bounce);
                ga.SendMessage("OnCollisionEnter", new Collision(e.B), SendMessageOptions.DontRequireReceiver);
                gb.SendMessage("OnCollisionEnter", new Collision(e.A), SendMessageOptions.DontRequireReceiver);
            }
        }

        /// A collider without a material has the default one: bounciness 0, combined by the average.
        private static float Bounciness(PhysicMaterial pA, PhysicMaterial pB)
        {
            float a = pA != null ? pA.bounciness : 0, b = pB != null ? pB.bounciness : 0;
            // Maximum wins over Average; Unity also has Minimum and Multiply combine modes, which
            // this stub lacks.
            bool max = (pA != null && pA.bounceCombine == PhysicMaterialCombine.Maximum) || (pB != null && pB.bounceCombine == PhysicMaterialCombine.Maximum);
            return max ? Math.Max(a, b) : (a + b) / 2;
        }

        /// A body moving against the normal has that part of its velocity turned back, scaled by the bounciness.
        private static void Bounce(Rigidbody pBody, Vector3 pNormal, float pBounciness)
        {
            if (pBody == null || pBody.IsSleeping()) return;
            float vn = Vector3.Dot(pBody.Velocity, pNormal);
            // Only the velocity changes: the bodies stay overlapped and no friction or mass ratio
            // applies, whereas Unity's solver also pushes them apart.
            if (vn < 0) pBody.Velocity -= pNormal * ((1 + pBounciness) * vn);
        }

        /// Whether two shapes overlap; pNormal points from pB towards pA.
        private static bool Overlap(Shape pA, Shape pB, out Vector3 pNormal)
        {
            if (!pA.Box && !pB.Box)
            {
                Vector3 d = pA.C - pB.C;
                pNormal = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
                return d.magnitude < pA.R + pB.R;
            }
            if (!pA.Box) return CircleBox(pA, pB, out pNormal);
            if (!pB.Box)
            {
                bool hit = CircleBox(pB, pA, out pNormal);
                pNormal = -pNormal;
                return hit;
            }
            return BoxBox(pA, pB, out pNormal);
        }

        private static bool CircleBox(Shape pCircle, Shape pBox, out Vector3 pNormal)
        {
            Vector3 d = pCircle.C - pBox.C;
            float u = Along(d, pBox.A), v = Along(d, pBox.B);
            Vector3 closest = pBox.C + pBox.A * Math.Clamp(u, -1f, 1f) + pBox.B * Math.Clamp(v, -1f, 1f);
            Vector3 out1 = pCircle.C - closest;
            if (out1.sqrMagnitude > 1e-12f)
            {
                pNormal = out1.normalized;
                return out1.magnitude < pCircle.R;
            }
            // The centre is inside: out through the nearer side.
            pNormal = (1 - Math.Abs(u)) * pBox.A.magnitude < (1 - Math.Abs(v)) * pBox.B.magnitude
                ? pBox.A.normalized * Math.Sign(u == 0 ? 1 : u) : pBox.B.normalized * Math.Sign(v == 0 ? 1 : v);
            if (pNormal == Vector3.zero) pNormal = Vector3.up;
            return true;
        }

        private static float Along(Vector3 pD, Vector3 pAxis)
        {
            float l = pAxis.sqrMagnitude;
            return l < 1e-12f ? 0 : Vector3.Dot(pD, pAxis) / l;
        }

        /// Separating axes: the boxes' sides; the normal is the axis of least overlap.
        private static bool BoxBox(Shape pA, Shape pB, out Vector3 pNormal)
        {
            pNormal = Vector3.up;
            float least = float.MaxValue;
            Vector3 d = pA.C - pB.C;
            foreach (Vector3 axis in new[] { pA.A, pA.B, pB.A, pB.B })
            {
                if (axis.sqrMagnitude < 1e-12f) continue;
                Vector3 n = axis.normalized;
                float dist = Vector3.Dot(d, n);
                float overlap = Extent(pA, n) + Extent(pB, n) - Math.Abs(dist);
                if (overlap <= 0) return false;
                if (overlap < least) { least = overlap; pNormal = dist < 0 ? -n : n; }
            }
            return true;
        }

        private static float Extent(Shape pS, Vector3 pN) { return Math.Abs(Vector3.Dot(pS.A, pN)) + Math.Abs(Vector3.Dot(pS.B, pN)); }
    }
}
