// Stand-in for Unity's Resources (JSON configs, view files as prefabs, blank art), Object.Instantiate's
// cloning, and the placeholder rule for scene and prefab content that is absent here.
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized / Type.IsSerializable mirror Unity's [NonSerialized]/[Serializable] rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void ResetAll() { s_cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Unlike Unity, which returns any asset at the path when no type is given, this stub
            // recognises only view files here; a JSON config gives null unless it is loaded with
            // its ScriptableObject type.
            if (path == null) throw new ArgumentNullException(nameof(path));
            var type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            var key = type.FullName + ":" + path;
            if (s_cache.TryGetValue(key, out var hit) && !Object.IsNull(hit)) return hit;
            Object result = LoadUncached(path, type);
            if (result != null) s_cache[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = ViewFiles.Template(path);
                if (go == null) return null;
                return type == typeof(GameObject) ? go : (Object)go.GetComponents(type).FirstOrDefault();
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json")) return null;
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                so.name = Path.GetFileName(path);
                return so;
            }
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".txt", ".json", ".bytes", ".xml", ".csv" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path), m_bytes = File.ReadAllBytes(file + ext) };
                // When no text file matches, this stub returns an empty TextAsset named after the
                // path; Unity's Resources.Load returns null for a path with no asset.
                return new TextAsset("") { name = Path.GetFileName(path) };
            }
            if (type == typeof(Object))
            {
                // without a type only a view can be told apart; a config needs Load<T>
                return File.Exists(file + ".prefab") ? ViewFiles.Template(path) : null;
            }
            // art that is absent here: a blank asset named after the path
            var concrete = Placeholders.ConcreteAssetType(type);
            if (concrete == null) return null;
            var art = (Object)Activator.CreateInstance(concrete, true);
            art.name = Path.GetFileName(path);
            return art;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Unity's untyped LoadAll returns every asset in the folder whatever its type; this stub
        /// returns only views, because the untyped case is loaded as GameObject.
        /// </summary>
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(GameObject)); }
        /// <summary>Every view (or config of the type) in the folder and its subfolders.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            string ext = typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) ? ".json" : ".prefab";
            var list = new List<Object>();
            foreach (var f in Directory.GetFiles(dir, "*" + ext, SearchOption.AllDirectories).OrderBy(x => x, StringComparer.Ordinal))
            {
                var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                rel = rel.Substring(0, rel.Length - ext.Length);
                var o = Load(rel, systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }
        /// <summary>Every live object of the type in the loaded scenes, inactive ones included (not the view templates).</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindObjects(typeof(T), true).Cast<T>().ToArray(); }
        /// <summary>
        /// Unity's FindObjectsOfTypeAll also returns loaded assets, prefabs and internal objects;
        /// this stub searches only live scene objects.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, true).ToArray(); }
        /// <summary>
        /// Completes at once and frees nothing, whereas Unity's UnloadUnusedAssets unloads assets
        /// no longer referenced over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        /// <summary>
        /// Empty in this stub; Unity's UnloadAsset frees the asset's memory, so later uses reload
        /// it from disk.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Loads synchronously and is already complete on return; in Unity the request normally
        /// finishes over later frames, with isDone false until then.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { var r = new ResourceRequest { m_asset = Load(path, type) }; r.Complete(); return r; }
    }
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    /// <summary>Looks up a type by full or short name across loaded assemblies.</summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_cache = new Dictionary<string, Type>();
        internal static Type Find(string name)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(name, out var t)) return t;
                var asms = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies.Where(a => !a.IsDynamic).ToList();
                // the game's own assembly is preferred over the stand-ins on a short-name clash
                asms.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
                foreach (var a in asms) { t = a.GetType(name, false); if (t != null) break; }
                if (t == null)
                    foreach (var a in asms)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        t = types.FirstOrDefault(x => x.Name == name || x.FullName == name || x.FullName?.Replace('+', '.') == name);
                        if (t != null) break;
                    }
                return s_cache[name] = t;
            }
        }
        static int Rank(Assembly a)
        {
            var n = a.GetName().Name ?? "";
            if (n == "Stubs") return 1;
            if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft") || n.StartsWith("xunit")) return 2;
            return 0;
        }
    }

    /// <summary>
    /// View files: Resources/&lt;path&gt;.prefab, JSON {"components":[...], "lists":{field: n}, "children":[{"name":..,...}],
    /// "refs":{field: path}}; a ref points a serialized field at the object at path from the view's root (or its component of the field's type).
    /// </summary>
    internal static class ViewFiles
    {
        static readonly Dictionary<string, GameObject> s_templates = new Dictionary<string, GameObject>();
        internal static void ResetAll() { s_templates.Clear(); }

        internal static GameObject Template(string path)
        {
            if (s_templates.TryGetValue(path, out var t)) return t;
            var file = Path.Combine(Resources.Root, path + ".prefab");
            if (!File.Exists(file)) return null;
            JObject jo;
            try { jo = JObject.Parse(File.ReadAllText(file)); }
            catch (Exception e) { throw new InvalidOperationException("View file " + file + " is not valid JSON: " + e.Message, e); }
            Engine.s_assetDepth++;
            try
            {
                var refs = new List<Action<GameObject>>();
                t = Build(jo, null, Path.GetFileName(path), file, refs);
                refs.ForEach(r => r(t));
            }
            finally { Engine.s_assetDepth--; }
            s_templates[path] = t;
            return t;
        }

        static GameObject Build(JObject jo, Transform parent, string defaultName, string file, List<Action<GameObject>> refs)
        {
            var go = new GameObject((string)jo["name"] ?? defaultName);
            if (parent != null) go.m_transform.SetParent(parent, false);
            if (jo["tag"] != null) go.tag = (string)jo["tag"];
            if (jo["layer"] != null) go.layer = (int)jo["layer"];
            if (jo["active"] != null) go.m_activeSelf = (bool)jo["active"];
            if (jo["components"] is JArray comps)
                foreach (var c in comps)
                {
                    var name = (string)c;
                    var type = TypeFinder.Find(name);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                        throw new InvalidOperationException("View file " + file + ": no component class named '" + name + "'.");
                    go.AddComponent(type);
                }
            if (jo["children"] is JArray kids)
                foreach (JObject k in kids) Build(k, go.m_transform, "GameObject", file, refs);
            if (jo["lists"] is JObject lists)
                foreach (var p in lists.Properties()) Placeholders.FillList(go, p.Name, (int)p.Value, file);
            if (jo["refs"] is JObject links)
                foreach (var p in links.Properties()) refs.Add(root => Ref(go, p.Name, root.m_transform.Find((string)p.Value), file));
            return go;
        }

        static void Ref(GameObject go, string field, Transform target, string file)
        {
            var c = go.m_components.FirstOrDefault(x => SerializedFields.Of(x.GetType()).Any(f => f.Name == field));
            var fi = c == null ? null : SerializedFields.Of(c.GetType()).First(f => f.Name == field);
            object value = fi == null || target == null ? null : fi.FieldType == typeof(GameObject) ? target.m_gameObject : (object)target.GetComponent(fi.FieldType);
            if (value == null) throw new InvalidOperationException("View file " + file + ": no field '" + field + "' on '" + go.name + "' or no object of its type where it points.");
            fi.SetValue(c, value);
        }
    }

    /// <summary>The placeholder rule for objects a scene build or a view file made.</summary>
    internal static class Placeholders
    {
        internal static GameObject NewBlankChild(Transform parent, string name)
        {
            var pg = parent.m_gameObject;
            GameObject go;
            if (pg.m_isAsset) { Engine.s_assetDepth++; try { go = new GameObject(name); } finally { Engine.s_assetDepth--; } }
            else go = new GameObject(name);
            go.m_placeholderScope = true;
            go.m_blank = true;
            go.m_transform.SetParent(parent, false);
            return go;
        }

        internal static Component AddForBlank(GameObject go, Type type)
        {
            var concrete = ConcreteComponentType(type);
            if (concrete == null) return null;
            return Engine.AddComponent(go, concrete, true);
        }

        internal static Type ConcreteComponentType(Type t)
        {
            if (!typeof(Component).IsAssignableFrom(t)) return null;
            if (!t.IsAbstract && !t.IsInterface) return t;
            if (t.IsAssignableFrom(typeof(UI.Image))) return typeof(UI.Image);
            if (t.IsAssignableFrom(typeof(UI.Button))) return typeof(UI.Button);
            if (t.IsAssignableFrom(typeof(BoxCollider2D))) return typeof(BoxCollider2D);
            if (t.IsAssignableFrom(typeof(SpriteRenderer))) return typeof(SpriteRenderer);
            return null;
        }
        internal static Type ConcreteAssetType(Type t)
        {
            if (!typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) return null;
            if (!t.IsAbstract) return t;
            if (t.IsAssignableFrom(typeof(Texture2D))) return typeof(Texture2D);
            return null;
        }
        static bool IsGameType(Type t) { return t.Assembly != typeof(Object).Assembly; }

        /// <summary>Fills still-null serialized references of the given components; returns components it added.</summary>
        internal static List<Component> Fill(List<Component> comps)
        {
            var added = new List<Component>();
            var queue = new Queue<Component>(comps);
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                if (c.m_destroyed || c is Transform) continue;
                foreach (var f in SerializedFields.Of(c.GetType()))
                {
                    var ft = f.FieldType;
                    if (!IsGameType(f.DeclaringType) || f.GetValue(c) != null) continue; // stand-in internals keep their own defaults
                    object value = null;
                    // A child the view names after the field is the one the field refers to.
                    var named = c.transform.m_children.FirstOrDefault(t => t.name == f.Name);
                    if (ft == typeof(GameObject))
                        value = named != null ? named.m_gameObject : NewBlankChild(c.transform, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        var concrete = ConcreteComponentType(ft);
                        if (concrete == null) continue;
                        if (IsGameType(concrete))
                            value = Engine.FindObjects(concrete, true).FirstOrDefault();
                        if (value == null && named != null)
                            value = named.m_gameObject.m_components.FirstOrDefault(x => concrete.IsInstanceOfType(x) && !x.m_destroyed);
                        if (value == null)
                        {
                            var child = named != null ? named.m_gameObject : NewBlankChild(c.transform, f.Name);
                            var nc = typeof(Transform).IsAssignableFrom(concrete) ? child.m_transform : Engine.AddComponentDeferred(child, concrete);
                            if (nc == null) continue;
                            if (!(nc is Transform)) { added.Add(nc); queue.Enqueue(nc); }
                            value = nc;
                        }
                    }
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        var at = ConcreteAssetType(ft);
                        if (at == null) continue;
                        var asset = typeof(ScriptableObject).IsAssignableFrom(at) ? ScriptableObject.CreateInstance(at) : (Object)Activator.CreateInstance(at, true);
                        asset.name = f.Name;
                        value = asset;
                    }
                    else value = SerializedFields.EmptyFor(ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
            return added;
        }

        /// <summary>A view file's "lists": gives a serialized list or array field its length in blank entries.</summary>
        internal static void FillList(GameObject go, string field, int n, string file)
        {
            foreach (var c in go.m_components)
            {
                var f = SerializedFields.Of(c.GetType()).FirstOrDefault(x => x.Name == field);
                if (f == null) continue;
                var ft = f.FieldType;
                var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
                if (et == null) throw new InvalidOperationException("View file " + file + ": field '" + field + "' is not a list.");
                var items = new List<object>();
                for (int i = 0; i < n; i++)
                {
                    object v;
                    if (et == typeof(GameObject)) v = NewBlankChild(go.m_transform, field + " (" + i + ")");
                    else if (typeof(Component).IsAssignableFrom(et))
                    {
                        var child = NewBlankChild(go.m_transform, field + " (" + i + ")");
                        var concrete = ConcreteComponentType(et);
                        v = typeof(Transform).IsAssignableFrom(et) ? child.m_transform : concrete == null ? null : child.AddComponent(concrete);
                    }
                    else if (typeof(Object).IsAssignableFrom(et))
                    {
                        var at = ConcreteAssetType(et);
                        v = at == null ? null : Activator.CreateInstance(at, true);
                        if (v is Object o) o.name = field + " (" + i + ")";
                    }
                    else v = et.IsValueType ? Activator.CreateInstance(et) : SerializedFields.EmptyFor(et);
                    items.Add(v);
                }
                IList list;
                if (ft.IsArray) list = Array.CreateInstance(et, n);
                else list = (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++) { if (ft.IsArray) list[i] = items[i]; else list.Add(items[i]); }
                f.SetValue(c, list);
                return;
            }
            throw new InvalidOperationException("View file " + file + ": no component on '" + go.name + "' has a serialized list '" + field + "'.");
        }
    }

    /// <summary>Object.Instantiate: clones the GameObject tree and the components' serialized state.</summary>
    internal static class Cloner
    {
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_engineFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Engine.BeginDefer();
            Dictionary<Object, Object> map;
            GameObject root;
            try
            {
                map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                root = CloneTree(srcGo, map);
                root.m_name = srcGo.m_name + "(Clone)";
                foreach (var kv in map.ToList())
                    if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
                var rt = root.m_transform;
                if (parent != null) rt.SetParent(parent, false);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
                else if (parent != null && worldSpace)
                {
                    var src = srcGo.m_transform;
                    rt.position = src.m_localPosition; rt.rotation = src.m_localRotation;
                }
            }
            finally { Engine.EndDefer(); }
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf;
            go.m_tag = src.m_tag; go.m_layer = src.m_layer;
            go.m_placeholderScope |= src.m_placeholderScope; go.m_blank = src.m_blank;
            map[src] = go;
            var st = src.m_transform; var t = go.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            map[st] = t;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = Engine.AddComponentDeferred(go, c.GetType());
                if (nc is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
                map[c] = nc;
            }
            foreach (var child in st.m_children.ToList())
            {
                var cg = CloneTree(child.m_gameObject, map);
                cg.m_transform.m_parent = t; t.m_children.Add(cg.m_transform);
            }
            return go;
        }

        static FieldInfo[] EngineFields(Type type)
        {
            lock (s_engineFields)
            {
                if (s_engineFields.TryGetValue(type, out var r)) return r;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                    if (t.Assembly == typeof(Object).Assembly)
                        list.AddRange(t.GetFields(Decl).Where(f => !f.IsNotSerialized && !f.IsStatic && !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                return s_engineFields[type] = list.ToArray();
            }
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var fields = SerializedFields.Of(src.GetType()).Concat(EngineFields(src.GetType())).Distinct();
            foreach (var f in fields)
            {
                if (f.IsInitOnly && !f.FieldType.IsValueType) { /* readonly engine state: copy contents of lists */ }
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A fresh event carries no listeners at all, so listeners set up in a view are
                // also lost in the copy, whereas Unity's Instantiate keeps an event's persistent
                // listeners and drops only those added at runtime.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true); // runtime listeners are not cloned
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
                default: return v;
            }
        }

        static object CloneAsset(Object original)
        {
            var copy = (Object)SerializedFields.NewInstance(original.GetType());
            foreach (var f in SerializedFields.Of(original.GetType()).Concat(EngineFields(original.GetType())).Distinct())
                f.SetValue(copy, CopyValue(f.GetValue(original), new Dictionary<Object, Object>()));
            return copy;
        }
    }
}
