// Stand-in for Unity's Resources (no real engine here): reads the project's resources folder (002_part/Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static string FRoot;
        private static readonly Dictionary<string, Object> FCache = new Dictionary<string, Object>();

        /// The resources folder: set by the host, else the nearest 002_part/Resources above the working or program folder.
        public static string Root
        {
            get { return FRoot ?? (FRoot = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory)); }
            set { FRoot = value; FCache.Clear(); }
        }

        private static string FindRoot(string pDir)
        {
            for (var d = new DirectoryInfo(pDir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "002_part", "Resources");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }

        internal static void Reset() { FCache.Clear(); }

        /// The resource at pPath (no extension) of a kind that fits pType, or null.
        public static Object Load(string pPath, Type pType)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(pPath) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(pPath) + ".*")
                .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(pPath))
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Fits(f, pType));
            return file == null ? null : LoadFile(file);
        }

        public static Object[] LoadAll(string pPath, Type pType)
        {
            string dir = Path.Combine(Root, pPath);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Fits(f, pType)).Select(LoadFile).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Frees nothing: the cache keeps every loaded object until Root is set or Reset runs,
        /// whereas Unity unloads assets that nothing refers to.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        private static Type KindOf(string pFile)
        {
            switch (Path.GetExtension(pFile).ToLowerInvariant())
            {
                case ".prefab": return typeof(GameObject);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                case ".txt": case ".xml": case ".bytes": case ".json": return typeof(TextAsset);
                case ".mat": return typeof(Material);
                case ".png": return typeof(Texture);
                case ".physicmaterial": return Engine.FindType("PhysicMaterial");
                default: return null;
            }
        }

        private static bool Fits(string pFile, Type pType)
        {
            Type kind = KindOf(pFile);
            return kind != null && pType.IsAssignableFrom(kind);
        }

        private static Object LoadFile(string pFile)
        {
            if (FCache.TryGetValue(pFile, out Object cached)) return cached;
            Type kind = KindOf(pFile);
            string name = Path.GetFileNameWithoutExtension(pFile);
            Object result;
            if (kind == typeof(GameObject)) result = Prefab.Load(pFile, name);
            else if (kind == typeof(TextAsset)) result = new TextAsset { text = File.ReadAllText(pFile) };
            else
            {
                result = (Object)Activator.CreateInstance(kind);
                string json = File.ReadAllText(pFile).Trim();
                if (json.StartsWith("{")) Prefab.SetMembers(result, System.Text.Json.JsonDocument.Parse(json).RootElement, null);
            }
            result.name = name;
            FCache[pFile] = result;
            return result;
        }

        /// The file a resource path names, for prefab variants.
        internal static string FileOf(string pPath, string pExtension)
        {
            string f = Path.Combine(Root, pPath + pExtension);
            return File.Exists(f) ? f : null;
        }
    }
}
