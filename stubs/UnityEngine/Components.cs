// Stands in for the Unity engine: the engine's own components and assets (sound, animation,
// camera, colliders, renderers, textures). They hold what is set on them; nothing sounds or draws.
// An Animation plays its clips on the frame clock and fires their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public float panLevel = 1f;
        public bool playOnAwake = true;
        public bool mute;
        public float time;
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// Play only sets the flag, only Stop or Pause clear it, and time never moves; in Unity a
        /// clip that does not loop ends by itself and isPlaying turns false.
        /// </summary>
        public void Play() { m_Playing = true; }
        public void Play(ulong delay) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public Object objectReferenceParameter;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
        public SendMessageOptions messageOptions;
        internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
    }

    public class AnimationClip : Object
    {
        [NonSerialized] readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        // As in Unity the clip keeps a copy, in time order.
        public void AddEvent(AnimationEvent evt)
        {
            int i = m_Events.FindLastIndex(e => e.time <= evt.time) + 1;
            m_Events.Insert(i, evt.Copy());
        }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events.Clear(); foreach (AnimationEvent e in value) AddEvent(e); } }
    }

    public class TrackedReference { }

    public sealed class AnimationState : TrackedReference
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        /// <summary>
        /// normalizedTime is a plain value that neither follows time nor moves it; in Unity it is
        /// time over the clip's length.
        /// </summary>
        public float normalizedTime { get; set; }
        public float weight { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    // Plays one state at a time on the frame clock: after the frame's Update its time moves on by
    // deltaTime * speed, each clip event whose time it passes is sent to the object (SendMessage of
    // functionName with objectReferenceParameter), and at the clip's end it stops, unless the
    // state's wrap mode (else the clip's, else the component's) loops.
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [NonSerialized] readonly List<AnimationState> m_States = new List<AnimationState>();
        [NonSerialized] AnimationState m_Playing;
        [NonSerialized] int m_Plays;
        static readonly List<Animation> s_Playing = new List<Animation>();

        // The default clip has its state from the start, as the clips set on the component in Unity.
        List<AnimationState> States
        {
            get
            {
                if (clip != null && !m_States.Exists(s => s.clip == clip)) m_States.Insert(0, new AnimationState { clip = clip, name = clip.name });
                return m_States;
            }
        }

        public bool isPlaying { get { return m_Playing != null; } }
        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
        public void AddClip(AnimationClip clip, string newName) { m_States.Add(new AnimationState { clip = clip, name = newName }); }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public int GetClipCount() { return States.Count; }
        public bool Play() { return clip != null && Play(States.Find(s => s.clip == clip)); }
        public bool Play(string animation) { return Play(this[animation]); }
        /// <summary>
        /// Switches at once with no fading; in Unity the new state fades in and the others fade out
        /// over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { foreach (AnimationState s in States) Stop(s); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) Stop(s); }
        public bool IsPlaying(string name) { return m_Playing != null && m_Playing.name == name; }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        // Playing a state stops the others; one that is already playing goes on from where it is.
        bool Play(AnimationState state)
        {
            if (state == null || state.clip == null) return false;
            if (m_Playing != state)
            {
                if (m_Playing != null) Stop(m_Playing);
                m_Playing = state;
                state.enabled = true;
                m_Plays++;
            }
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            return true;
        }

        // A stopped state is rewound.
        void Stop(AnimationState state)
        {
            state.enabled = false;
            state.time = 0f;
            if (m_Playing == state) { m_Playing = null; s_Playing.Remove(this); }
        }

        bool Loops(AnimationState state)
        {
            WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : state.clip.wrapMode != WrapMode.Default ? state.clip.wrapMode : wrapMode;
            // PingPong wraps to the start like Loop, where Unity plays it back and forth;
            // ClampForever does not loop here, so the state stops and is rewound at its end, while
            // Unity holds the last frame and keeps playing.
            return mode == WrapMode.Loop || mode == WrapMode.PingPong;
        }

        // The frame loop: moves each playing animation of an active object on by the frame's time.
        internal static void AdvanceAll(float deltaTime)
        {
            foreach (Animation a in s_Playing.ToArray())
            {
                if (IsNull(a) || a.m_Playing == null) { s_Playing.Remove(a); continue; }
                if (a.enabled && a.gameObject.activeInHierarchy) a.Advance(deltaTime);
            }
        }

        void Advance(float deltaTime)
        {
            AnimationState state = m_Playing;
            int plays = m_Plays;
            float length = state.length;
            float from = state.time;
            float to = from + deltaTime * state.speed;
            bool loops = Loops(state) && length > 0f;
            while (true)
            {
                bool end = to >= length;
                foreach (AnimationEvent e in state.clip.events)
                {
                    // An event at the start (or before it) fires on the first frame.
                    if ((e.time >= from || from == 0f) && (e.time < to || end && e.time <= length))
                    {
                        gameObject.SendMessage(e.functionName, e.objectReferenceParameter, e.messageOptions);
                        // A message may stop or restart the animation.
                        if (m_Playing != state || m_Plays != plays || IsNull(this)) return;
                    }
                }
                if (!end) { state.time = to; return; }
                if (!loops) { Stop(state); return; }
                from = 0f;
                to -= length;
            }
        }

        internal static void Clear() { s_Playing.Clear(); }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera current { get { return null; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                    if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); } }
        public float GetScreenWidth() { return Screen.width; }
        public float GetScreenHeight() { return Screen.height; }

        // An orthographic view: the screen spans 2 * orthographicSize units high around the camera.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            // The orthographic flag and fieldOfView are not read, so every projection here is
            // orthographic; Unity projects in perspective when orthographic is false.
            Vector3 local = new Vector3((p.x * 2f - 1f) * orthographicSize * aspect, (p.y * 2f - 1f) * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (orthographicSize * aspect) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// Always a zero-size box at the object's position, whatever the collider's center, size or
        /// scale; in Unity it is the collider's world-space bounding box.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// material hands back the shared material itself; in Unity the first read makes a copy
        /// that belongs only to this renderer.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, never null; Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = -1;
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Copies only shader, texture, color and name; Unity's copy takes all of the source's
        /// properties, such as texture offset, scale and render queue.
        /// </summary>
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Material(string contents) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
    }

    public class Font : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    // Nothing is drawn.
    public class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    }

    // The native SDK bridge (device, billing and sign-in service) is not here: the calls do
    // nothing and answer nothing, so a purchase stays unpaid. Only "exit" ends the program, as the
    // device ends the app.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { if (methodName == "exit") EngineLoop.QuitRequested = true; }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        // A Java object asked for (e.g. UnityPlayer.currentActivity) is another one that does nothing.
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
