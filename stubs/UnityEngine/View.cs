// Stand-in for the engine (UnityEngine): prefabs (views) built from the small .prefab files under the Resources folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A view file is JSON: "components" (type names, full or a unique short name) added to the root in
    /// order, "arrays" (field name: length), "children" (field name, or "field[i]": an entry of the same
    /// shape; null leaves the field empty), "position" ([x, y, z], local), "tag", "active" (default true) and
    /// "parent" (a path from the root: the object is put under that object of the view once it is built).
    /// Each serialized field of a script left empty, but for clippers, is filled: a font field by the
    /// default font, a
    /// component field by its child entry, else by the object's or an ancestor's component of that type
    /// (not for Transform), else by a child named after the field holding one; a GameObject field by a
    /// child; arrays of objects by children "field[i]", arrays of art by blank placeholders. An object
    /// with a ButtonControl gets a BoxCollider. The built prefab stays outside the scene.
    /// </summary>
    sealed class View
    {
        const int MaxDepth = 10;
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        static readonly JsonElement none = JsonDocument.Parse("{}").RootElement;

        readonly string path;
        readonly List<KeyValuePair<Transform, string>> moves = new List<KeyValuePair<Transform, string>>();

        View(string path) { this.path = path; }

        internal static void Clear() { cache.Clear(); }

        /// <summary>The view file of a resource path; null when there is none.</summary>
        internal static string File(string path)
        {
            foreach (string root in Resources.roots)
            {
                string full = Path.Combine(root, path.Replace('\\', '/') + ".prefab");
                if (System.IO.File.Exists(full)) return full;
            }
            return null;
        }

        /// <summary>
        /// The prefab of a path, built once: from its view file; a ui/, field/ or popup/ path without
        /// one is an error (null); other paths (effects, models) give a blank inactive placeholder.
        /// </summary>
        internal static GameObject Load(string path)
        {
            if (cache.TryGetValue(path, out GameObject prefab)) return prefab;
            string file = File(path);
            if (file != null)
                using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(file)))
                {
                    View view = new View(path);
                    prefab = view.Build(Path.GetFileName(path), doc.RootElement, null, null, 0);
                    foreach (KeyValuePair<Transform, string> m in view.moves) m.Key.SetParent(prefab.transform.Find(m.Value), false);
                }
            else if (path.StartsWith("ui/") || path.StartsWith("field/") || path.StartsWith("popup/"))
            {
                Debug.LogError("Resources.Load: no view for " + path);
                return null;
            }
            else
            {
                prefab = new GameObject(Path.GetFileName(path), false);
                prefab.activeSelfValue = false;
            }
            return cache[path] = prefab;
        }

        GameObject Build(string name, JsonElement entry, Transform parent, Type holds, int depth)
        {
            GameObject go = new GameObject(name, false);
            go.transform.SetParent(parent, false);
            if (entry.TryGetProperty("active", out JsonElement active)) go.activeSelfValue = active.GetBoolean();
            if (entry.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (entry.TryGetProperty("parent", out JsonElement under)) moves.Add(new KeyValuePair<Transform, string>(go.transform, under.GetString()));
            if (entry.TryGetProperty("position", out JsonElement pos))
                go.transform.localPosition = new Vector3(pos[0].GetSingle(), pos[1].GetSingle(), pos[2].GetSingle());
            if (entry.TryGetProperty("components", out JsonElement names))
                foreach (JsonElement n in names.EnumerateArray())
                {
                    Type t = ComponentType(n.GetString());
                    if (t != null && !go.components.Exists(c => c.GetType() == t)) go.AddComponent(t);
                }
            if (holds != null && holds != typeof(GameObject) && !holds.IsAbstract && go.GetComponent(holds) == null) go.AddComponent(holds);
            if (go.components.Exists(IsButton) && go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Fill(c, c.transform, entry, depth);
            return go;
        }

        void Fill(object c, Transform tr, JsonElement entry, int depth)
        {
            foreach (FieldInfo f in Serialized.Fields(c.GetType()))
            {
                Type ft = f.FieldType, et = ft.IsArray && ft.GetArrayRank() == 1 ? ft.GetElementType() : null;
                object v = f.GetValue(c);
                if (ft == typeof(Font))
                {
                    // Every label of a view is drawn in a font: the default one unless the script has its own.
                    if (v == null) f.SetValue(c, new Font("Default"));
                }
                else if (IsPart(ft))
                {
                    if (v != null) continue;
                    bool given = Child(entry, f.Name, out JsonElement child);
                    // A clipper, and a field the file gives as null, are links a view makes only on purpose.
                    if (given ? child.ValueKind == JsonValueKind.Null : ft.Name == "Clipper") continue;
                    Component owner = given || ft == typeof(GameObject) || ft == typeof(Transform) ? null : Ancestor(tr, ft);
                    // A child the file gives is one object: another component's field of its name links the one built.
                    Transform built = given ? tr.Find(f.Name) : null;
                    if (built != null && Part(built.gameObject, ft) != null) f.SetValue(c, Part(built.gameObject, ft));
                    else if (owner != null) f.SetValue(c, owner);
                    else if (depth < MaxDepth) f.SetValue(c, Part(Build(f.Name, child, tr, ft, depth + 1), ft));
                }
                else if (entry.TryGetProperty("values", out JsonElement values) && values.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(c, Value(value, ft));
                }
                else if (v != null && !(v is Object) && ft.IsClass && ft.IsSerializable && !ft.IsArray && !ft.IsGenericType && ft != typeof(string)
                    && depth < MaxDepth && Serialized.Fields(ft).Any(x => IsPart(x.FieldType)))
                {
                    // A plain serialized object's links: its parts are children of a child named after the field.
                    Child(entry, f.Name, out JsonElement child);
                    Fill(v, Build(f.Name, child, tr, null, depth + 1).transform, child, depth + 1);
                }
                else if (et != null && et.IsClass && et.IsSerializable && !typeof(Object).IsAssignableFrom(et) && et != typeof(string)
                    && et.GetConstructor(Type.EmptyTypes) != null && (v == null || ((Array)v).Length == 0) && depth < MaxDepth)
                {
                    // An array of plain serialized objects: element i's parts are children of a child "field[i]".
                    int n = entry.TryGetProperty("arrays", out JsonElement arrays) && arrays.TryGetProperty(f.Name, out JsonElement len) ? len.GetInt32() : 0;
                    if (n == 0) continue;
                    Array a = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++)
                    {
                        string name = f.Name + "[" + i + "]";
                        if (!Child(entry, name, out JsonElement child)) Child(entry, f.Name, out child);
                        object element = Activator.CreateInstance(et);
                        Serialized.FillDefaults(element, depth + 1);
                        Fill(element, Build(name, none, tr, null, depth + 1).transform, child, depth + 1);
                        a.SetValue(element, i);
                    }
                    f.SetValue(c, a);
                }
                else if (et != null && typeof(Object).IsAssignableFrom(et) && (v == null || ((Array)v).Cast<object>().All(x => x == null)))
                {
                    int n = entry.TryGetProperty("arrays", out JsonElement arrays) && arrays.TryGetProperty(f.Name, out JsonElement len) ? len.GetInt32() : 0;
                    if (n == 0 || (IsPart(et) ? depth >= MaxDepth : et.IsAbstract || et.GetConstructor(Instance, null, Type.EmptyTypes, null) == null)) continue;
                    Array a = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++)
                    {
                        string name = f.Name + "[" + i + "]";
                        if (IsPart(et))
                        {
                            if (!Child(entry, name, out JsonElement child)) Child(entry, f.Name, out child);
                            a.SetValue(Part(Build(name, child, tr, et, depth + 1), et), i);
                        }
                        else
                        {
                            Object art = (Object)Activator.CreateInstance(et, true);
                            art.name = name;
                            a.SetValue(art, i);
                        }
                    }
                    f.SetValue(c, a);
                }
            }
        }

        /// <summary>A plain value the file gives: a number, text, truth value, [x, y] or [x, y, z], an object's fields, or an array of them.</summary>
        static object Value(JsonElement e, Type t)
        {
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                for (int i = 0; i < a.Length; i++) a.SetValue(Value(e[i], t.GetElementType()), i);
                return a;
            }
            if (t == typeof(Vector3)) return new Vector3(e[0].GetSingle(), e[1].GetSingle(), e[2].GetSingle());
            if (t == typeof(Vector2)) return new Vector2(e[0].GetSingle(), e[1].GetSingle());
            if (t == typeof(Quaternion)) return new Quaternion(e[0].GetSingle(), e[1].GetSingle(), e[2].GetSingle(), e[3].GetSingle());
            return JsonSerializer.Deserialize(e.GetRawText(), t, FieldOptions);
        }

        /// <summary>A plain serialized object given whole (a sort helper's keys) fills its fields, as the engine's serializer does.</summary>
        static readonly JsonSerializerOptions FieldOptions = new JsonSerializerOptions { IncludeFields = true };

        static bool IsPart(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

        static object Part(GameObject go, Type t) { return t == typeof(GameObject) ? go : (object)go.GetComponent(t); }

        static bool Child(JsonElement entry, string name, out JsonElement child)
        {
            if (entry.TryGetProperty("children", out JsonElement children) && children.TryGetProperty(name, out child)) return true;
            child = none;
            return false;
        }

        /// <summary>The component of that type on the object itself or its nearest ancestor in the view.</summary>
        static Component Ancestor(Transform t, Type type)
        {
            for (; t != null; t = t.parent)
            {
                Component c = t.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        static bool IsButton(Component c)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                if (t.Name == "ButtonControl") return true;
            return false;
        }

        /// <summary>A component type by full name, else by a short name unique across the loaded assemblies.</summary>
        Type ComponentType(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            List<Type> found = new List<Type>();
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found.Add(t);
            }
            if (found.Count == 1) return found[0];
            Debug.LogError("Resources.Load: view " + path + " names no single component type " + name);
            return null;
        }
    }
}
