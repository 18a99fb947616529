// Stand-in for Unity's Component and Behaviour (no real engine here); messages reach methods by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        private GameObject FGameObject;
        private static readonly Dictionary<(Type, string), MethodInfo[]> FMethods = new Dictionary<(Type, string), MethodInfo[]>();

        internal void Bind(GameObject pObj) { FGameObject = pObj; }

        public GameObject gameObject { get { return FGameObject; } }
        public Transform transform { get { return FGameObject.transform; } }
        public override string name { get { return FGameObject.name; } set { FGameObject.name = value; } }
        /// <summary>
        /// Read-only in this stub; in Unity a component's tag can also be set.
        /// </summary>
        public string tag { get { return FGameObject.tag; } }

        public Component GetComponent(Type pType) { return FGameObject.GetComponent(pType); }
        public T GetComponent<T>() where T : Component { return FGameObject.GetComponent<T>(); }
        public Component GetComponent(string pType) { return FGameObject.GetComponent(pType); }

        /// Called by Instantiate after the public fields were copied: stand-ins copy their own state here.
        protected internal virtual void CopyFrom(Component pSource) { }

        /// Calls a method by name (public or private, on this class or a base), with no or one argument.
        internal bool Call(string pMethod, object pValue = null)
        {
            if (FDestroyed) return false;
            MethodInfo m = FindMethod(GetType(), pMethod, pValue);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(this, ps.Length == 0 ? null : new[] { pValue });
            }
            catch (TargetInvocationException ex)
            {
                // An exception thrown by the called method goes on to the caller of Call here,
                // whereas Unity logs a script's exception and carries on.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            return true;
        }

        private static MethodInfo FindMethod(Type pType, string pName, object pValue)
        {
            if (!FMethods.TryGetValue((pType, pName), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = pType; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == pName && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                    }
                }
                found = list.ToArray();
                FMethods[(pType, pName)] = found;
            }
            MethodInfo zero = null;
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; continue; }
                Type pt = ps[0].ParameterType;
                if (pValue == null ? !pt.IsValueType : pt.IsInstanceOfType(pValue)) return m;
            }
            if (zero != null) return zero;
            return null;
        }
    }

    public partial class Behaviour : Component
    {
        private bool FEnabled = true;
        internal bool FAwoken;
        internal bool FStarted;

        public bool enabled
        {
            get { return FEnabled; }
            set
            {
                if (FEnabled == value) return;
                FEnabled = value;
                if (gameObject.IsActiveForUpdate && FAwoken) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void DoAwake()
        {
            if (FAwoken) return;
            FAwoken = true;
            Call("Awake");
        }
    }
}
