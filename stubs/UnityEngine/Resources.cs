// Stands in for the Unity engine: Resources, reading Resources/ beside the program — text files
// as TextAssets, views (*.prefab, the format of design.md "Views") as object trees, and blank
// placeholders for art that has no file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static string Root
        {
            // Unity has no such property, since it reads Resources folders packed into the build.
            // This stub reads loose files under a Resources folder beside the program, unless
            // another path is set here.
            get { return s_Root ?? (s_Root = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { s_Root = value; }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string file = Path.Combine(Root, path);
            // Unity stores prefabs in its own serialized format. This stub instead reads a
            // line-based text layout with a .prefab extension, builds it once per full path and
            // returns the same root on each later load.
            if (File.Exists(file + ".prefab"))
            {
                string key = Path.GetFullPath(file + ".prefab");
                Object view;
                if (!s_Cache.TryGetValue(key, out view)) s_Cache[key] = view = ReadView(file + ".prefab");
                GameObject root = (GameObject)view;
                if (type.IsInstanceOfType(root)) return root;
                return typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : null;
            }
            string text = File.Exists(file + ".txt") ? file + ".txt" : File.Exists(file) ? file : null;
            if (text != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                // A new TextAsset is made on every call, so two loads of one path give two
                // different objects here. Unity hands back the same loaded asset each time.
                TextAsset asset = new TextAsset { m_Bytes = File.ReadAllBytes(text), m_IsAsset = true };
                asset.name = LastSegment(path);
                return asset;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || type == typeof(Transform)
                || !typeof(Object).IsAssignableFrom(type))
                return null;
            // Art with no file: a blank placeholder of the asked type, the same one for each load.
            string artKey = Path.GetFullPath(file) + "|" + type.AssemblyQualifiedName;
            // Unity returns null for a path with no asset. Here any other Object type gets a
            // made-up blank instance instead, so code that checks the result of Load for null gets
            // an object.
            Object art;
            if (!s_Cache.TryGetValue(artKey, out art))
            {
                if (typeof(Component).IsAssignableFrom(type))
                {
                    GameObject holder = new GameObject(LastSegment(path), true);
                    Lifecycle.AddRequired(holder, type);
                    art = Lifecycle.Attach(holder, type);
                }
                else
                {
                    art = (Object)Activator.CreateInstance(type, true);
                    art.name = LastSegment(path);
                    art.m_IsAsset = true;
                }
                s_Cache[artKey] = art;
            }
            return art;
        }

        /// <summary>
        /// Unity frees the asset's memory here; this stub does nothing, so the object stays as it
        /// was.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// The operation is only created and nothing is unloaded, unlike in Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        // ---- views ----

        sealed class Setting
        {
            public Component Target;
            public string Field, Value;
            public int Line;
        }

        static GameObject ReadView(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);
            List<GameObject> stack = new List<GameObject>();
            List<GameObject> all = new List<GameObject>();
            List<Setting> settings = new List<Setting>();
            GameObject root = null;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd('\r');
                string body = line.TrimStart(' ');
                if (body.Length == 0 || body.StartsWith("#")) continue;
                int depth = (line.Length - body.Length) / 2;
                string[] parts = body.Split(new[] { " | " }, StringSplitOptions.None);
                string name = parts[0].Trim();
                bool inactive = name.StartsWith("-");
                if (inactive) name = name.Substring(1);

                GameObject go = new GameObject(name, true);
                go.m_ActiveSelf = !inactive;
                if (root == null) { root = go; depth = 0; }
                else
                {
                    if (depth == 0) Debug.LogError(file + ":" + (n + 1) + ": a view has one root; '" + name + "' is put under it");
                    depth = Math.Max(1, Math.Min(depth, stack.Count));
                    go.m_Transform.SetParentRaw(stack[depth - 1].m_Transform);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                all.Add(go);

                List<Component> added = new List<Component>();
                for (int k = 1; k < parts.Length; k++)
                {
                    List<string> tokens = Tokenize(parts[k]);
                    if (tokens.Count == 0) continue;
                    Type type = FindComponentType(tokens[0]);
                    if (type == null) { Debug.LogError(file + ":" + (n + 1) + ": no component type " + tokens[0]); continue; }
                    Component c = type == typeof(Transform) ? go.m_Transform : Lifecycle.Attach(go, type);
                    added.Add(c);
                    for (int i = 1; i < tokens.Count; i++)
                    {
                        int eq = tokens[i].IndexOf('=');
                        if (eq <= 0) { Debug.LogError(file + ":" + (n + 1) + ": expected field=value, got " + tokens[i]); continue; }
                        settings.Add(new Setting { Target = c, Field = tokens[i].Substring(0, eq), Value = Unquote(tokens[i].Substring(eq + 1)), Line = n + 1 });
                    }
                }
                foreach (Component c in added) Lifecycle.AddRequired(go, c.GetType());
            }
            if (root == null) { Debug.LogError(file + ": empty view"); root = new GameObject(Path.GetFileNameWithoutExtension(file), true); }
            foreach (Setting s in settings)
            {
                try { Set(s.Target, s.Field, s.Value, all); }
                catch (Exception e) { Debug.LogError(file + ":" + s.Line + ": " + s.Target.GetType().Name + "." + s.Field + "=" + s.Value + ": " + (e.InnerException ?? e).Message); }
            }
            return root;
        }

        static List<string> Tokenize(string segment)
        {
            List<string> tokens = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in segment)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ' ' && !quoted)
                {
                    if (sb.Length > 0) tokens.Add(sb.ToString());
                    sb.Length = 0;
                }
                else sb.Append(ch);
            }
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        static string Unquote(string v)
        {
            return v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v;
        }

        // By simple name among the loaded assemblies; a Component type wins over others.
        static Type FindComponentType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name) continue;
                    if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { s_Types[name] = t; return t; }
                }
            }
            return null;
        }

        // field.member=value sets a member of what the field holds (e.g. an Animation's clip=shoot
        // clip.length=1: a blank clip one second long).
        static void Set(object target, string field, string value, List<GameObject> all)
        {
            const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            int dot = field.IndexOf('.');
            string member = dot < 0 ? field : field.Substring(0, dot);
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Flags);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                {
                    if (dot < 0) f.SetValue(target, Convert(value, f.FieldType, all));
                    else Set(f.GetValue(target), field.Substring(dot + 1), value, all);
                    return;
                }
                foreach (PropertyInfo p in t.GetProperties(Flags))
                    if (p.Name == member && p.CanWrite && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                    {
                        if (dot < 0) p.SetValue(target, Convert(value, p.PropertyType, all));
                        else Set(p.GetValue(target), field.Substring(dot + 1), value, all);
                        return;
                    }
            }
            throw new MissingMemberException("no public field or property " + member);
        }

        static object Convert(string value, Type type, List<GameObject> all)
        {
            // An array field: its items separated by commas (field=A,B,C).
            if (type.IsArray)
            {
                string[] items = value.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), all), i);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject named = all.Find(g => g.name == value) ?? all.Find(g => Scene.MatchesPath(g.m_Transform, value));
                if (named == null)
                {
                    Object loaded = Load(value, type);
                    if (loaded == null) throw new ArgumentException("no object " + value + " in the view");
                    return loaded;
                }
                if (type.IsInstanceOfType(named)) return named;
                if (typeof(Component).IsAssignableFrom(type))
                {
                    Component c = named.GetComponent(type);
                    if (c == null) throw new ArgumentException(value + " has no " + type.Name);
                    return c;
                }
                throw new ArgumentException(value + " is not a " + type.Name);
            }
            if (type == typeof(string) || type == typeof(object)) return value;
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
