// The engine stand-in's prefab reader (no real engine here): a prefab is a JSON file of objects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// A stand-in component that needs more than its members from the prefab file reads its JSON entry itself.
    public interface IPrefabReader
    {
        void ReadPrefab(JsonElement pData);
    }

    internal class PrefabContext
    {
        internal GameObject Root;
    }

    internal static class Prefab
    {
        public static GameObject Load(string pFile, string pName)
        {
            JsonElement root = JsonDocument.Parse(File.ReadAllText(pFile)).RootElement;
            var pending = new List<(Component, JsonElement)>();
            GameObject go;
            if (root.TryGetProperty("base", out JsonElement basePath))
            {
                string file = Resources.FileOf(basePath.GetString(), ".prefab");
                JsonElement baseRoot = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                go = Build(baseRoot, null, pending, pName);
                var ctx = new PrefabContext { Root = go };
                Apply(pending, ctx);
                pending.Clear();
                if (root.TryGetProperty("set", out JsonElement set))
                {
                    foreach (JsonProperty p in set.EnumerateObject())
                    {
                        Transform t = p.Name.Length == 0 ? go.transform : go.transform.Find(p.Name);
                        if (t == null) throw new Exception(pFile + ": no object " + p.Name);
                        Fill(t.gameObject, p.Value, pending);
                    }
                }
                Apply(pending, ctx);
                return go;
            }
            go = Build(root, null, pending, pName);
            Apply(pending, new PrefabContext { Root = go });
            return go;
        }

        public static List<GameObject> LoadScene(string pFile)
        {
            var roots = new List<GameObject>();
            foreach (JsonElement node in JsonDocument.Parse(File.ReadAllText(pFile)).RootElement.GetProperty("objects").EnumerateArray())
            {
                var pending = new List<(Component, JsonElement)>();
                GameObject go = Build(node, null, pending);
                Apply(pending, new PrefabContext { Root = go });
                roots.Add(go);
            }
            return roots;
        }

        private static GameObject Build(JsonElement pNode, GameObject pParent, List<(Component, JsonElement)> pPending, string pName = null)
        {
            string name = pNode.TryGetProperty("name", out JsonElement n) ? n.GetString() : pName;
            var go = new GameObject(name, false);
            // A child starts on its parent's layer and keeps it unless its node sets "layer"; in a
            // Unity prefab each object stores its own layer.
            if (pParent != null) { go.layer = pParent.layer; go.transform.SetParentRaw(pParent.transform); }
            Fill(go, pNode, pPending);
            return go;
        }

        /// Sets an object's values from a node: transform, flags, components, children.
        private static void Fill(GameObject pObj, JsonElement pNode, List<(Component, JsonElement)> pPending)
        {
            foreach (JsonProperty p in pNode.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "tag": pObj.tag = p.Value.GetString(); break;
                    case "layer": pObj.layer = p.Value.GetInt32(); break;
                    case "active": pObj.FActive = p.Value.GetBoolean(); break;
                    case "pos": pObj.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                    case "rot": pObj.transform.localRotation = Quaternion.Euler((Vector3)Convert(p.Value, typeof(Vector3), null)); break;
                    case "scale": pObj.transform.localScale = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                    case "c":
                        foreach (JsonElement c in p.Value.EnumerateArray())
                        {
                            string typeName = c.GetProperty("type").GetString();
                            Type type = Engine.FindType(typeName) ?? throw new Exception("No component type " + typeName);
                            // An entry whose type the object already has configures that component
                            // again, so a node never adds a second component of one type, while
                            // Unity lets an object hold several of a type.
                            Component comp = pObj.Components.FirstOrDefault(x => x.GetType() == type) ?? pObj.AddComponentRaw(type);
                            pPending.Add((comp, c));
                        }
                        break;
                    case "children":
                        foreach (JsonElement child in p.Value.EnumerateArray()) Build(child, pObj, pPending);
                        break;
                }
            }
        }

        private static void Apply(List<(Component, JsonElement)> pPending, PrefabContext pContext)
        {
            foreach (var (comp, data) in pPending)
            {
                SetMembers(comp, data, pContext);
                if (comp is IPrefabReader reader) reader.ReadPrefab(data);
            }
        }

        /// Sets the public fields and settable properties named in a JSON object.
        public static void SetMembers(object pTarget, JsonElement pData, PrefabContext pContext)
        {
            Type type = pTarget.GetType();
            foreach (JsonProperty p in pData.EnumerateObject())
            {
                if (p.Name == "type") continue;
                FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null) { f.SetValue(pTarget, Convert(p.Value, f.FieldType, pContext)); continue; }
                PropertyInfo pr = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (pr != null && pr.CanWrite && pr.GetIndexParameters().Length == 0) pr.SetValue(pTarget, Convert(p.Value, pr.PropertyType, pContext));
            }
        }

        /// Converts a JSON value to pType: numbers, strings, enums, vectors, {"ref"}, {"res"}, arrays, plain classes.
        public static object Convert(JsonElement pValue, Type pType, PrefabContext pContext)
        {
            if (pValue.ValueKind == JsonValueKind.Null) return null;
            if (pType == typeof(string)) return pValue.GetString();
            if (pType == typeof(bool)) return pValue.GetBoolean();
            if (pType == typeof(int)) return pValue.GetInt32();
            if (pType == typeof(float)) return pValue.GetSingle();
            if (pType == typeof(double)) return pValue.GetDouble();
            if (pValue.ValueKind == JsonValueKind.Number && pType.GetMethod("op_Implicit", new[] { typeof(int) }) is MethodInfo op)
                return op.Invoke(null, new object[] { pValue.GetInt32() });
            if (pType.IsEnum) return pValue.ValueKind == JsonValueKind.String ? Enum.Parse(pType, pValue.GetString()) : Enum.ToObject(pType, pValue.GetInt32());
            if (pType == typeof(Vector3) || pType == typeof(Vector2) || pType == typeof(Color) || pType == typeof(Quaternion))
            {
                float[] v = pValue.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                float At(int i, float d) { return i < v.Length ? v[i] : d; }
                if (pType == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (pType == typeof(Color)) return new Color(At(0, 1), At(1, 1), At(2, 1), At(3, 1));
                if (pType == typeof(Quaternion)) return Quaternion.Euler(At(0, 0), At(1, 0), At(2, 0));
                return new Vector3(At(0, 0), At(1, 0), At(2, 0));
            }
            if (typeof(Object).IsAssignableFrom(pType) && pValue.ValueKind == JsonValueKind.Object)
            {
                if (pValue.TryGetProperty("res", out JsonElement res))
                    return Resources.Load(res.GetString(), pType == typeof(Object) ? typeof(Object) : pType);
                if (pValue.TryGetProperty("ref", out JsonElement rf))
                {
                    string path = rf.GetString();
                    Transform t = path.Length == 0 ? pContext.Root.transform : pContext.Root.transform.Find(path);
                    if (t == null) throw new Exception("No object " + path + " in prefab " + pContext.Root.name);
                    if (pType == typeof(GameObject) || pType == typeof(Object)) return t.gameObject;
                    return t.gameObject.GetComponent(pType);
                }
            }
            if (pType.IsArray)
            {
                Type et = pType.GetElementType();
                JsonElement[] items = pValue.EnumerateArray().ToArray();
                Array a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], et, pContext), i);
                return a;
            }
            if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(pType);
                foreach (JsonElement e in pValue.EnumerateArray()) list.Add(Convert(e, pType.GetGenericArguments()[0], pContext));
                return list;
            }
            object obj = Activator.CreateInstance(pType, true);
            SetMembers(obj, pValue, pContext);
            return obj;
        }
    }
}
