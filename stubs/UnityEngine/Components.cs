// Stand-in for Unity's built-in components and assets (Camera, renderers, sprites, lights,
// particles, meshes, animation, sound): the engine is not here, nothing is drawn or heard; these
// keep the state the scripts set and read, and animation clips fire their events (and switch
// components by their m_Enabled curves, set script fields by curves of their names).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        /// <summary>
        /// The aspect is always the screen's width over its height and cannot be set, unlike Unity,
        /// where a script can assign Camera.aspect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        internal static Camera rendering;

        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera" && !o.prefab && !o.destroyed && o.activeInHierarchy)
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
        public static Camera current => rendering;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            // Always uses orthographic math and ignores the camera's rotation, even when
            // orthographic is false; Unity projects through the perspective frustum for such a
            // camera and takes its rotation into account.
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - c.y) / (2 * orthographicSize) + 0.5f, w.z - c.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible
        {
            get
            {
                if (!enabled || !go.activeInHierarchy || !Camera.main) return false;
                // Visibility is judged only from the object's own position inside Camera.main's
                // viewport, unlike Unity, which tests the renderer's bounds against every camera
                // that draws it.
                var v = Camera.main.WorldToViewportPoint(transform.position);
                return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// The pivot and pixelsPerUnit arguments are ignored here, while Unity uses them to place
        /// and size the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
        internal Sprite Named(string n) { name = n; return this; }
    }

    public class TextMesh : Component { public string text = ""; }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop, playOnAwake = true, enableEmission = true;
        internal float playedAt = float.NaN;
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.playedAt = Time.time;
        }
        /// <summary>Alive while emitting (looping) or within its duration after Play.</summary>
        public bool IsAlive(bool withChildren = true) =>
            !float.IsNaN(playedAt) && (loop && enableEmission || Time.time - playedAt < duration) ||
            withChildren && GetComponentsInChildren<ParticleSystem>().Any(p => p != this && p.IsAlive(false));
    }

    public class ParticleSystemRenderer : Renderer { public Mesh mesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        internal override Object Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone() };
    }

    // ---- animation ----

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>Straight lines between the keys, held flat before the first and after the last.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            int i = Array.FindIndex(keys, k => k.time > t);
            if (i == 0) return keys[0].value;
            if (i < 0) return keys[keys.Length - 1].value;
            Keyframe a = keys[i - 1], b = keys[i];
            // Always linear between neighbouring keys, unlike Unity, which interpolates along each
            // key's tangents.
            return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public bool looping;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();
        public void AddEvent(AnimationEvent e) => events.Add(e);
        /// <summary>A curve of the clip: "m_Enabled" is a component's enabled (on at 0.5 or more), any
        /// other name a float field of the script.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) =>
            curves.Add((relativePath, type, propertyName, curve));
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1;
        public float time;
        internal bool playing;
    }

    /// <summary>Plays clips in time (deltaTime x speed), sends their events to its object, turns
    /// components on or off by the clips' m_Enabled curves and sets script fields by the others.</summary>
    public class Animation : Behaviour
    {
        AnimationClip defaultClip;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip
        {
            get => defaultClip;
            set { defaultClip = value; if (value != null && !states.ContainsKey(value.name)) AddClip(value, value.name); }
        }
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.playing);
        public bool IsPlaying(string name) => this[name]?.playing == true;

        public void AddClip(AnimationClip c, string newName) => states[newName] = new AnimationState { clip = c, name = newName };

        public bool Play() => defaultClip != null && Play(defaultClip.name);
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null) { Debug.Log($"The animation state {name} could not be played because it couldn't be found!"); return false; }
            foreach (var other in states.Values.Where(o => o != s)) { other.playing = false; other.time = 0; }
            if (!s.playing) { s.playing = true; s.time = 0; Fire(s, -1, 0); Sample(s, 0); }
            return true;
        }

        void Sample(AnimationState s, float t)
        {
            foreach (var (path, type, property, curve) in s.clip.curves)
            {
                var c = !destroyed ? (path == "" ? transform : transform.Find(path))?.GetComponent(type) : null;
                bool on = curve.Evaluate(t) >= 0.5f;
                if (property != "m_Enabled") c?.GetType().GetField(property)?.SetValue(c, curve.Evaluate(t));
                else if (c is Behaviour b) b.enabled = on;
                else if (c is Renderer r) r.enabled = on;
            }
        }
        public void Stop() { foreach (var s in states.Values) { s.playing = false; s.time = 0; } }
        public void Rewind() { foreach (var s in states.Values) s.time = 0; }

        void Fire(AnimationState s, float from, float to)
        {
            foreach (var e in s.clip.events.ToList())
                if (e.time > from && e.time <= to && !destroyed && go.activeInHierarchy)
                    go.SendMessage(e.functionName);
        }

        internal void Advance(float dt)
        {
            foreach (var s in states.Values.Where(x => x.playing).ToList())
            {
                if (!s.playing) continue;
                float from = s.time, len = s.clip.length;
                s.time += dt * s.speed;
                Sample(s, Math.Min(s.time, len));
                if (s.time < len) { Fire(s, from, s.time); continue; }
                Fire(s, from, len);
                if (s.clip.looping && len > 0 && s.playing)
                {
                    s.time %= len;
                    Fire(s, -1, s.time);
                }
                else if (s.time >= len) { s.playing = false; s.time = 0; }
            }
        }

        internal override void Cloned()
        {
            states = states.ToDictionary(p => p.Key, p => new AnimationState { clip = p.Value.clip, name = p.Key, speed = p.Value.speed });
        }
    }

    // ---- sound (silent) ----

    public class AudioClip : Object { public float length = 1; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true, mute;
        public float volume = 1, pitch = 1;
        float startedAt = float.NaN;
        /// <summary>
        /// The clip's length is not scaled by pitch, unlike Unity, where pitch changes the playback
        /// speed and so how long the clip plays.
        /// </summary>
        public bool isPlaying => clip != null && !float.IsNaN(startedAt) && (loop || Time.unscaledTime - startedAt < clip.length);
        public void Play() => startedAt = Time.unscaledTime;
        public void Stop() => startedAt = float.NaN;
    }
}
