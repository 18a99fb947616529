// The engine stand-in's frame loop (no real engine here): the host (start program, example, tests) calls Step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Engine
    {
        private static readonly List<GameObject> FObjects = new List<GameObject>();
        private static readonly List<(Object Obj, float Time)> FDestroy = new List<(Object, float)>();
        private static readonly Dictionary<string, Type> FTypes = new Dictionary<string, Type>();

        public static int Frame { get; private set; }

        /// Every live scene object, roots and children.
        internal static IEnumerable<GameObject> SceneObjects { get { return FObjects.Where(g => !g.FDestroyed).ToList(); } }

        static partial void StepPhysics(float pDt);
        static partial void StepAnimation(float pDt);
        static partial void EndFrame();
        static partial void ResetMotion();

        /// Clears the scene and every timer: a fresh start for a test or a run.
        public static void Reset()
        {
            foreach (GameObject g in FObjects.ToList()) { g.FDestroyed = true; foreach (Component c in g.Components) c.FDestroyed = true; }
            FObjects.Clear();
            FDestroy.Clear();
            Frame = 0;
            Time.Reset();
            Random.seed = 0;
            Debug.History.Clear();
            Application.Reset();
            // The screen size is fixed at 800 by 480 on each reset, while Unity reports the real
            // display's size.
            Screen.width = 800;
            Screen.height = 480;
            PlayerPrefs.Reset();
            Resources.Reset();
            ResetMotion();
        }

        /// Runs one frame of pSeconds of real time.
        public static void Step(float pSeconds)
        {
            Frame++;
            Time.Advance(pSeconds);
            float dt = Time.deltaTime;
            // Physics steps once per frame with the frame's own delta here; Unity runs its physics
            // at a fixed timestep, zero or more times per frame.
            StepPhysics(dt);
            List<GameObject> objs = SceneObjects.ToList();
            foreach (Behaviour b in Behaviours(objs))
            {
                if (!b.FStarted) { b.FStarted = true; b.Call("Start"); }
                if (b.gameObject.IsActiveForUpdate && b.enabled) b.Call("Update");
            }
            foreach (GameObject g in objs)
            {
                if (g.FDestroyed) continue;
                foreach (Component c in g.Components.ToList()) if (c is MonoBehaviour m && !m.FDestroyed) m.StepTimers();
            }
            foreach (Behaviour b in Behaviours(objs)) b.Call("LateUpdate");
            // Animation is applied after LateUpdate here, while Unity applies it before
            // LateUpdate, so a LateUpdate that sets an animated value is overwritten in this stub.
            StepAnimation(dt);
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            foreach (Behaviour b in Behaviours(SceneObjects.ToList())) if (b.FStarted) b.Call("OnGUI");
            EndFrame();
            DestroyDue();
        }

        /// Steps frames of pStep seconds until pSeconds have passed.
        public static void Run(float pSeconds, float pStep = 0.02f)
        {
            for (float t = 0; t < pSeconds - 1e-4f; t += pStep) Step(pStep);
        }

        private static IEnumerable<Behaviour> Behaviours(List<GameObject> pObjs)
        {
            foreach (GameObject g in pObjs)
            {
                if (!g.IsActiveForUpdate) continue;
                foreach (Component c in g.Components.ToList())
                {
                    if (c is MonoBehaviour b && b.enabled && !b.FDestroyed && g.IsActiveForUpdate) yield return b;
                }
            }
        }

        /// Builds a scene file's root objects (the prefab form, as {"objects": [...]}) and wakes them, as a loaded scene.
        public static void LoadScene(string pFile)
        {
            foreach (GameObject root in Prefab.LoadScene(pFile)) AddToScene(root);
        }

        internal static void AddToScene(GameObject pRoot)
        {
            var all = new List<GameObject>();
            Collect(pRoot, all);
            foreach (GameObject g in all) { g.InScene = true; FObjects.Add(g); }
            foreach (GameObject g in all) if (g.FActive && !g.FDestroyed) g.Activated();
        }
        private static void Collect(GameObject pObj, List<GameObject> pList)
        {
            pList.Add(pObj);
            foreach (Transform c in pObj.transform.Children) Collect(c.gameObject, pList);
        }

        internal static void RemoveFromScene(GameObject pObj) { FObjects.Remove(pObj); }

        internal static void DestroyLater(Object pObj, float pDelay) { FDestroy.Add((pObj, Time.time + pDelay)); }

        private static void DestroyDue()
        {
            foreach (var d in FDestroy.ToList())
            {
                if (d.Time > Time.time) continue;
                FDestroy.Remove(d);
                if (d.Obj is Component c && !(c is Transform))
                {
                    if (!c.FDestroyed)
                    {
                        if (c is Behaviour b && b.enabled && c.gameObject.IsActiveForUpdate) b.Call("OnDisable");
                        c.Call("OnDestroy");
                        c.FDestroyed = true;
                        if (c is MonoBehaviour m) m.StopAllCoroutines();
                        c.gameObject.Components.Remove(c);
                    }
                }
                else if (d.Obj is GameObject g) g.DestroyNow();
                else d.Obj.FDestroyed = true;
            }
        }

        /// A class by its name, in any loaded assembly (prefab components, resource kinds).
        public static Type FindType(string pName)
        {
            if (FTypes.TryGetValue(pName, out Type t)) return t;
            // the game's scripts and the plug-ins, as Unity loads them, even before the host has touched them
            foreach (string asm in new[] { "Assembly-CSharp", "Plugins" })
            {
                try { System.Reflection.Assembly.Load(asm); } catch (System.IO.FileNotFoundException) { }
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.Name == pName && typeof(Component).IsAssignableFrom(x))
                    ?? types.FirstOrDefault(x => x.Name == pName && typeof(Object).IsAssignableFrom(x));
                if (t != null) break;
            }
            if (t != null) FTypes[pName] = t;
            return t;
        }
    }
}
