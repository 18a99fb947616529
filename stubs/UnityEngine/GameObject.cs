// Stand-in for Unity's GameObject (no real engine here): Unity 3 semantics, `active` is per object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool FActive = true;
        internal bool InScene;
        private Transform FTransform;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string pName) : this(pName, true) { }
        public GameObject(string pName, params Type[] pComponents) : this(pName, true)
        {
            foreach (Type t in pComponents) AddComponent(t);
        }
        internal GameObject(string pName, bool pInScene)
        {
            name = pName;
            FTransform = new Transform();
            FTransform.Bind(this);
            Components.Add(FTransform);
            if (pInScene) Engine.AddToScene(this);
        }

        public Transform transform { get { return FTransform; } }
        public GameObject gameObject { get { return this; } }

        /// The object's own flag (Unity 3): children keep theirs.
        public bool active
        {
            get { return FActive; }
            set
            {
                if (FActive == value) return;
                FActive = value;
                if (!InScene || FDestroyed) return;
                if (value) Activated(); else Deactivated();
            }
        }

        internal bool IsActiveForUpdate { get { return FActive && InScene && !FDestroyed; } }

        public void SetActiveRecursively(bool pState)
        {
            active = pState;
            foreach (Transform child in transform.Children.ToList()) child.gameObject.SetActiveRecursively(pState);
        }

        /// Awake (first time) and OnEnable when the object becomes active in the scene.
        internal void Activated()
        {
            foreach (Component c in Components.ToList()) if (c is Behaviour b) b.DoAwake();
            foreach (Component c in Components.ToList()) if (c is Behaviour b && b.enabled) b.Call("OnEnable");
        }

        internal void Deactivated()
        {
            foreach (Component c in Components.ToList())
            {
                if (c is Behaviour b && b.enabled) b.Call("OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
        }

        internal Component AddComponentRaw(Type pType)
        {
            var c = (Component)Activator.CreateInstance(pType, true);
            c.Bind(this);
            Components.Add(c);
            return c;
        }

        public Component AddComponent(Type pType)
        {
            Component c = AddComponentRaw(pType);
            if (InScene && FActive && !FDestroyed && c is Behaviour b) { b.DoAwake(); if (b.enabled) b.Call("OnEnable"); }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type pType) { return Components.FirstOrDefault(c => !c.FDestroyed && pType.IsInstanceOfType(c)); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(string pType) { return Components.FirstOrDefault(c => !c.FDestroyed && c.GetType().Name == pType); }
        public T[] GetComponents<T>() where T : Component { return Components.OfType<T>().Where(c => !c.FDestroyed).ToArray(); }

        public void SendMessage(string pMethod, object pValue, SendMessageOptions pOptions)
        {
            bool found = false;
            foreach (Component c in Components.ToList()) found |= c.Call(pMethod, pValue);
            if (!found && pOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + pMethod + " has no receiver! (" + name + ")");
        }

        /// Calls the method on this object and its children; no receiver is needed.
        public void BroadcastMessage(string pMethod)
        {
            if (!active) return;
            foreach (Component c in Components.ToList()) c.Call(pMethod);
            foreach (Transform child in transform.Children.ToList()) child.gameObject.BroadcastMessage(pMethod);
        }

        /// An active scene object by name, or by path from a root ("a/b").
        public static GameObject Find(string pName)
        {
            if (pName.Contains("/"))
            {
                string[] parts = pName.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.SceneObjects.Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.active && root.active) return t.gameObject;
                }
                return null;
            }
            return Engine.SceneObjects.FirstOrDefault(g => g.active && g.name == pName);
        }

        internal override void DestroyNow()
        {
            if (FDestroyed) return;
            foreach (Transform child in transform.Children.ToList()) child.gameObject.DestroyNow();
            if (InScene && FActive) foreach (Component c in Components.ToList()) if (c is Behaviour b && b.enabled) b.Call("OnDisable");
            foreach (Component c in Components.ToList()) { c.Call("OnDestroy"); c.FDestroyed = true; if (c is MonoBehaviour m) m.StopAllCoroutines(); }
            transform.SetParentRaw(null);
            base.DestroyNow();
            Engine.RemoveFromScene(this);
        }
    }
}
