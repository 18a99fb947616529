// Stand-in for Unity's Object (no real engine here): names, destroy at the end of the frame, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        private static int FNextId = 1;
        private readonly int FId = FNextId++;
        private string FName = string.Empty;
        internal bool FDestroyed;

        public virtual string name { get { return FName; } set { FName = value; } }

        public int GetInstanceID() { return FId; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.FDestroyed;
            bool yNull = ReferenceEquals(y, null) || y.FDestroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object pObj) { return pObj != null; }
        public override bool Equals(object pOther) { return pOther is Object o ? this == o : pOther == null && FDestroyed; }
        public override int GetHashCode() { return FId; }
        /// <summary>
        /// Only the name here; Unity adds the type in brackets.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object pObj) { Destroy(pObj, 0.0f); }
        public static void Destroy(Object pObj, float pTime)
        {
            if (pObj == null) return;
            Engine.DestroyLater(pObj, pTime);
        }
        /// <summary>
        /// Does nothing in this stub; in Unity the object is kept when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object pObj) { }

        internal virtual void DestroyNow() { FDestroyed = true; }

        public static Object FindObjectOfType(Type pType) { return FindObjectsOfType(pType).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type pType)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects)
            {
                if (!go.active) continue;
                if (pType.IsInstanceOfType(go)) list.Add(go);
                list.AddRange(go.Components.Where(c => pType.IsInstanceOfType(c)));
            }
            return list.ToArray();
        }

        public static Object Instantiate(Object pOriginal, Vector3 pPosition, Quaternion pRotation)
        {
            Object copy = Instantiate(pOriginal);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = pPosition;
            t.rotation = pRotation;
            return copy;
        }

        /// Deep copy of a GameObject's hierarchy (or of a component's object) into the scene, named NAME(Clone).
        public static Object Instantiate(Object pOriginal)
        {
            if (pOriginal == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = pOriginal is GameObject g ? g : ((Component)pOriginal).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            foreach (var pair in map)
            {
                if (pair.Key is Component src) ((Component)pair.Value).CopyFrom(src);
            }
            Engine.AddToScene(copy);
            if (pOriginal is Component comp) return map[comp];
            return copy;
        }

        private static GameObject CloneTree(GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
        {
            var copy = new GameObject(pSource.name, false);
            copy.tag = pSource.tag;
            copy.layer = pSource.layer;
            copy.FActive = pSource.FActive;
            pMap[pSource] = copy;
            pMap[pSource.transform] = copy.transform;
            copy.transform.CopyLocal(pSource.transform);
            if (pParent != null) copy.transform.SetParentRaw(pParent);
            foreach (Component c in pSource.Components)
            {
                if (c is Transform) continue;
                pMap[c] = copy.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in pSource.transform.Children.ToList()) CloneTree(child.gameObject, copy.transform, pMap);
            return copy;
        }

        private static void CopyFields(Component pSource, Component pTarget, Dictionary<Object, Object> pMap)
        {
            for (Type t = pSource.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                // Only public fields are copied here; Unity's Instantiate also copies private
                // fields marked SerializeField.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    f.SetValue(pTarget, Remap(f.GetValue(pSource), pMap));
                }
            }
        }

        private static object Remap(object pValue, Dictionary<Object, Object> pMap)
        {
            if (pValue is Object o) return pMap.TryGetValue(o, out Object m) ? m : o;
            if (pValue is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), pMap), i);
                return copy;
            }
            if (pValue is IList list && pValue.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(pValue.GetType());
                foreach (object item in list) copy.Add(Remap(item, pMap));
                return copy;
            }
            return pValue;
        }
    }
}
