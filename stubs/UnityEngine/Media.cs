// Stand-in for the Unity engine: renderers and materials, audio sources (no sound output: they keep
// what plays, at what volume), animations and particle systems advanced by the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue;
        public Dictionary<string, Vector2> textureScale = new Dictionary<string, Vector2>();
        public Dictionary<string, Vector2> textureOffset = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
            renderQueue = source.renderQueue;
            textureScale = new Dictionary<string, Vector2>(source.textureScale);
            textureOffset = new Dictionary<string, Vector2>(source.textureOffset);
        }

        public void SetTextureScale(string prop, Vector2 scale) { textureScale[prop] = scale; }
        public void SetTextureOffset(string prop, Vector2 offset) { textureOffset[prop] = offset; }
        /// <summary>
        /// The prop argument is ignored and the texture always goes to mainTexture, whereas Unity
        /// sets whichever texture property is named.
        /// </summary>
        public void SetTexture(string prop, Texture tex) { mainTexture = tex; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool instanced;

        internal override void CopyTo(Component target, Func<object, object> remap)
        {
            Renderer r = (Renderer)target;
            r.enabled = enabled;
            r.shared = shared;
        }

        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        // Reading it makes the renderer's own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        // Kept within 0..1, as the engine keeps it.
        public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
        float mVolume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake;
        public bool enabled = true;
        public bool paused;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get
            {
                // Playback here ends after clip.length seconds of real time whatever the pitch,
                // while in Unity a higher or lower pitch shortens or lengthens playback.
                if (playing && !loop && clip != null && Time.realtimeSinceStartup - startedAt > clip.length) playing = false;
                return playing;
            }
        }

        public void Play() { playing = true; paused = false; startedAt = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length = 1f;
        public bool enabled;
    }

    public class Animation : Component, ISimulated
    {
        public bool enabled = true;
        public string clip = "";
        public bool loop;
        public List<AnimationState> states = new List<AnimationState>();

        internal override void CopyTo(Component target, Func<object, object> remap)
        {
            Animation a = (Animation)target;
            a.enabled = enabled; a.clip = clip; a.loop = loop;
            foreach (AnimationState s in states) a.states.Add(new AnimationState { name = s.name, speed = s.speed, length = s.length });
        }

        public AnimationState this[string name]
        {
            // An unknown name here gets a new state added and returned, whereas Unity's Animation
            // indexer gives null for a clip it does not have.
            get
            {
                foreach (AnimationState s in states) if (s.name == name) return s;
                AnimationState n = new AnimationState { name = name };
                states.Add(n);
                return n;
            }
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }

        public bool Play() { return Play(clip == "" && states.Count > 0 ? states[0].name : clip); }

        /// <summary>
        /// This always returns true and starts a state, even one just made for an unknown name,
        /// unlike Unity, which returns false when no clip has that name.
        /// </summary>
        public bool Play(string name)
        {
            foreach (AnimationState s in states) s.enabled = false;
            AnimationState st = this[name];
            st.enabled = true;
            st.time = 0;
            return true;
        }

        public void Stop() { foreach (AnimationState s in states) s.enabled = false; }

        void ISimulated.Simulate()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (!loop && s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class ParticleSystem : Component, ISimulated
    {
        public struct CollisionEvent
        {
            public Vector3 intersection;
            public Vector3 normal;
            public Vector3 velocity;
            public Collider collider;
        }

        public float duration = 1f;
        public float startLifetime = 1f;
        public bool loop;
        public bool playOnAwake;
        // A collision-enabled system sends OnParticleCollision to what it meets, with this many points
        // spread this far around where it plays.
        public bool collides;
        public int collisionPoints = 8;
        public float collisionSpread = 1f;
        public int collidesWithMask = ~0;
        bool playing;
        bool emitting;
        float time;
        List<KeyValuePair<GameObject, CollisionEvent>> collisions = new List<KeyValuePair<GameObject, CollisionEvent>>();

        public bool isPlaying { get { return playing; } }
        public int safeCollisionEventSize { get { return Math.Max(1, collisions.Count); } }

        public void Play()
        {
            playing = emitting = true;
            time = 0;
            foreach (Transform c in transform) if (c.particleSystem != null) c.particleSystem.Play();
            if (collides) Collide();
        }

        public void Stop() { emitting = false; foreach (Transform c in transform) if (c.particleSystem != null) c.particleSystem.Stop(); }

        public void Clear() { if (!emitting) playing = false; time = 0; }

        public bool IsAlive() { return playing; }

        public int GetCollisionEvents(GameObject go, CollisionEvent[] events)
        {
            int n = 0;
            foreach (KeyValuePair<GameObject, CollisionEvent> p in collisions)
                if (p.Key == go && n < events.Length) events[n++] = p.Value;
            return n;
        }

        // The particles fall straight down from where the system plays onto the colliders below it.
        void Collide()
        {
            collisions.Clear();
            Vector3 center = transform.position;
            for (int i = 0; i < collisionPoints; i++)
            {
                float a = i * 2 * Mathf.PI / collisionPoints, r = collisionSpread * (i % 2 == 0 ? 1f : 0.5f);
                Vector3 from = center + new Vector3(Mathf.Cos(a) * r, 50, Mathf.Sin(a) * r);
                RaycastHit hit;
                if (Physics.Raycast(new Ray(from, -Vector3.up), out hit, 100, collidesWithMask))
                    collisions.Add(new KeyValuePair<GameObject, CollisionEvent>(hit.collider.gameObject,
                        new CollisionEvent { intersection = hit.point, normal = Vector3.up, collider = hit.collider }));
            }
            List<GameObject> sent = new List<GameObject>();
            foreach (KeyValuePair<GameObject, CollisionEvent> p in collisions)
                if (!sent.Contains(p.Key)) { sent.Add(p.Key); p.Key.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver); }
        }

        void ISimulated.Simulate()
        {
            if (!playing) return;
            time += Time.deltaTime;
            if (emitting && !loop && time >= duration) emitting = false;
            if (!emitting && time >= duration + startLifetime) playing = false;
        }
    }
}
