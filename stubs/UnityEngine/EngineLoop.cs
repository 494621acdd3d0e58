// Stands in for the Unity engine: the player's frame loop, and the typed lines that take the
// place of the screen, the touches and the keys (click, type, key, show, quit).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // All game callbacks run on the thread that calls RunFrame / Command / Run.
    public static class EngineLoop
    {
        static volatile bool s_Quit;
        // The object the last tap selected.
        static GameObject s_Selected;
        public static bool QuitRequested { get { return s_Quit; } set { s_Quit = value; } }

        // Root objects of the scene, active and inactive.
        public static IEnumerable<GameObject> SceneRoots { get { return Scene.Roots.ToArray(); } }

        // Moves the clock forward (tests: to get past a WaitForSeconds or a timer without waiting).
        public static void AdvanceClock(float seconds) { Time.s_Offset += seconds; }

        public static void RunFrame()
        {
            Time.NextFrame();
            Input.NextFrame();
            List<MonoBehaviour> list = Lifecycle.Behaviours;
            list.RemoveAll(b => b.m_Destroyed);

            // Start, before the first Update, for those enabled (again for the ones their Starts create).
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in list.ToArray())
                    if (mb.m_OnState && !mb.m_Started && !mb.m_Destroyed)
                    {
                        any = true;
                        mb.m_Started = true;
                        object r = Lifecycle.Call(mb, Lifecycle.Of(mb).Start);
                        if (r is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                    }
                if (!any) break;
            }
            MonoBehaviour[] frame = list.ToArray();
            // FixedUpdate runs exactly once a frame here, just before Update. Unity instead runs
            // it on its fixed timestep, so it may run zero, one or several times in a frame.
            Each(frame, m => m.FixedUpdate);
            Each(frame, m => m.Update);
            Scheduler.Resume(false);
            Scheduler.RunInvokes();
            Animation.AdvanceAll(Time.deltaTime);
            Each(frame, m => m.LateUpdate);
            // OnGUI is called once a frame here, with no GUI events. Unity calls it several times
            // a frame, at least once for layout and once for repaint, plus once for each input
            // event.
            Each(frame, m => m.OnGUI);
            Scheduler.Resume(true);
            Lifecycle.DestroyPending();
        }

        static void Each(MonoBehaviour[] frame, Func<Lifecycle.Methods, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in frame)
            {
                if (!mb.m_OnState || !mb.m_Started || mb.m_Destroyed) continue;
                MethodInfo m = pick(Lifecycle.Of(mb));
                if (m != null) Lifecycle.Call(mb, m);
            }
        }

        // One typed line; returns the reply.
        public static string Command(string line)
        {
            line = line.Trim();
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (verb)
            {
                case "click":
                {
                    GameObject go = FindActive(rest);
                    if (go == null) return "no active object " + rest;
                    // A tap reaches nothing through a disabled collider.
                    Collider collider = go.GetComponent<Collider>();
                    if (collider != null && !collider.enabled) return "the collider of " + rest + " is off";
                    // As NGUI's camera does, the tap first moves the selection: OnSelect(false) to the
                    // object tapped before (an input loses its focus), OnSelect(true) to this one.
                    if (s_Selected != go)
                    {
                        if (s_Selected != null && !s_Selected.m_Destroyed) s_Selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                        s_Selected = go;
                        go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
                    }
                    // No OnPress(true) or OnPress(false) is sent around this click. NGUI's camera
                    // sends both to the pressed object before it sends OnClick.
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    return "clicked " + rest;
                }
                case "type":
                {
                    int s = rest.IndexOf(' ');
                    string name = s < 0 ? rest : rest.Substring(0, s);
                    string text = s < 0 ? "" : rest.Substring(s + 1);
                    GameObject go = FindActive(name);
                    if (go == null) return "no active object " + name;
                    Component input = FindComponent(go, "UIInput");
                    if (input == null) return "no UIInput on " + name;
                    if (!SetMember(input, "text", text)) return "UIInput has no text";
                    return "typed " + name;
                }
                case "key":
                {
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key) || int.TryParse(rest, out _)) return "unknown key " + rest;
                    Input.Press(key);
                    return "key " + key;
                }
                case "show":
                {
                    List<GameObject> roots = new List<GameObject>();
                    if (rest.Length > 0)
                    {
                        GameObject go = FindActive(rest);
                        if (go == null) return "no active object " + rest;
                        roots.Add(go);
                    }
                    else
                    {
                        GameObject ui = FindActive("UI Root (2D)");
                        if (ui != null) roots.Add(ui);
                        else foreach (GameObject r in Scene.Roots) if (r.m_ActiveSelf) roots.Add(r);
                    }
                    StringBuilder sb = new StringBuilder();
                    foreach (GameObject r in roots) Show(r, 0, sb);
                    return sb.ToString().TrimEnd('\n');
                }
                case "quit":
                    QuitRequested = true;
                    return "bye";
                default:
                    return "unknown command";
            }
        }

        // The first active scene object (depth first) that the name or path "Parent/Child" picks;
        // "NAME#N" picks the N-th of them, in the order show prints them.
        static GameObject FindActive(string path)
        {
            int hash = path.LastIndexOf('#');
            int n;
            if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n)) n = 1;
            else path = path.Substring(0, hash);
            foreach (GameObject go in Scene.ActiveObjects())
                if (Scene.MatchesPath(go.m_Transform, path) && --n == 0) return go;
            return null;
        }

        // A component of that type name, or of a type derived from one of that name.
        static Component FindComponent(GameObject go, string typeName)
        {
            foreach (Component c in go.m_Components)
                if (KindOf(c, typeName)) return c;
            return null;
        }
        static bool KindOf(Component c, string typeName)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == typeName) return true;
            return false;
        }

        static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.m_ActiveSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.m_Components)
            {
                string kind = KindOf(c, "UILabel") ? "UILabel" : KindOf(c, "UIInput") ? "UIInput" : KindOf(c, "UISprite") ? "UISprite" : null;
                if (kind == null) continue;
                object v = GetMember(c, kind == "UISprite" ? "spriteName" : "text");
                sb.Append("  [").Append(kind).Append(": ").Append((v ?? "").ToString().Replace("\r", "").Replace("\n", "\\n")).Append(']');
            }
            sb.Append('\n');
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) Show(child.m_GameObject, depth + 1, sb);
        }

        const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static object GetMember(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(MemberFlags))
                    if (p.Name == name && p.CanRead && p.GetIndexParameters().Length == 0) return p.GetValue(target);
                FieldInfo f = t.GetField(name, MemberFlags);
                if (f != null) return f.GetValue(target);
            }
            return null;
        }

        static bool SetMember(object target, string name, string value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(MemberFlags))
                    if (p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        try { p.SetValue(target, value); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                        return true;
                    }
                FieldInfo f = t.GetField(name, MemberFlags);
                if (f != null) { f.SetValue(target, value); return true; }
            }
            return false;
        }

        // Runs frames at about 30 a second until quit; between frames executes the lines typed so
        // far. The end of the input quits once its lines are done.
        public static void Run(TextReader input, TextWriter output)
        {
            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool ended = false;
            Thread reader = new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null) lines.Enqueue(l);
                Volatile.Write(ref ended, true);
            }) { IsBackground = true, Name = "typed input" };
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            while (!QuitRequested)
            {
                long start = clock.ElapsedMilliseconds;
                RunFrame();
                bool done = Volatile.Read(ref ended);
                string line;
                while (!QuitRequested && lines.TryDequeue(out line))
                {
                    if (line.Trim().Length == 0) continue;
                    output.WriteLine(Command(line));
                }
                output.Flush();
                if (done && lines.IsEmpty) break;
                int wait = 33 - (int)(clock.ElapsedMilliseconds - start);
                if (wait > 0) Thread.Sleep(wait);
            }
            foreach (MonoBehaviour mb in Lifecycle.Behaviours.ToArray())
                if (!mb.m_Destroyed) Lifecycle.Call(mb, Lifecycle.Of(mb).OnApplicationQuit);
        }

        // Destroys every scene object at once and forgets pending input (tests that start again).
        public static void Reset()
        {
            foreach (GameObject root in Scene.Roots.ToArray()) Lifecycle.DestroyNow(root);
            Scene.Roots.Clear();
            Lifecycle.Behaviours.Clear();
            Lifecycle.ClearPending();
            Scheduler.Clear();
            Animation.Clear();
            Input.Clear();
            s_Selected = null;
            QuitRequested = false;
        }
    }
}
