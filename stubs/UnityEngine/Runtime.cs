// Stand-in for the Unity engine: time, screen, touch input, camera projection, application, logging,
// resources and the web request (WWW).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        // Each simulated frame lasts this long in real time, so runs repeat exactly.
        public static float frameTime = 0.02f;
        public static float deltaTime, time, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance()
        {
            unscaledDeltaTime = frameTime;
            realtimeSinceStartup += frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        public static int width = 640, height = 1136;
        public static int sleepTimeout;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public static class Input
    {
        // The host's device writes the fingers on the screen for the current frame here.
        public static List<Touch> touches = new List<Touch>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Component
    {
        public bool enabled = true;
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public TransparencySortMode transparencySortMode;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.AllSceneObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.camera != null && g.camera.enabled) return g.camera;
                return null;
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float vx = p.x / Screen.width * 2 - 1, vy = p.y / Screen.height * 2 - 1;
            return transform.position + transform.right * (vx * orthographicSize * aspect)
                + transform.up * (vy * orthographicSize) + transform.forward * p.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            float vx = Vector3.Dot(d, transform.right) / (orthographicSize * aspect);
            float vy = Vector3.Dot(d, transform.up) / orthographicSize;
            return new Vector3((vx + 1) / 2 * Screen.width, (vy + 1) / 2 * Screen.height, Vector3.Dot(d, transform.forward));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static bool quitRequested;

        public static void LoadLevel(int index) { Engine.RequestLevel(index); }

        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        // Where the log goes; the host sends it to standard error so standard output stays the screen.
        public static TextWriter output = Console.Error;

        public static void Log(object message) { output.WriteLine(message); }
        public static void LogError(object message) { output.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
        public int width = 4, height = 4;
    }

    public enum TextureFormat { ARGB32, RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public byte[] data;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    }

    public static class Resources
    {
        // Set by the host: the folder whose files are the TextAssets (src/Resources, copied beside the game).
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Objects the scene registers under resource names (atlases, fonts, prefabs).
        public static Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object o;
            if (registered.TryGetValue(path, out o) || loaded.TryGetValue(path, out o)) return o;
            foreach (string ext in new[] { "", ".txt", ".csv", ".bytes" })
                if (File.Exists(Path.Combine(folder, path + ext)))
                    return loaded[path] = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(folder, path + ext)) };
            // The art is missing: a blank placeholder texture under the asked name.
            return loaded[path] = new Texture2D(4, 4) { name = Path.GetFileName(path) };
        }

        public static void UnloadUnusedAssets() { }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] body;
        public string error;
        public string url;

        // Hosts the game names, mapped to where they are reached on this machine (set by the host).
        public static Dictionary<string, string> hostMap = new Dictionary<string, string>();

        public WWW(string url)
        {
            this.url = url;
            foreach (KeyValuePair<string, string> m in hostMap)
                if (url.StartsWith(m.Key)) url = m.Value + url.Substring(m.Key.Length);
            task = Fetch(url);
        }

        async Task Fetch(string target)
        {
            try
            {
                HttpResponseMessage r = await client.GetAsync(target).ConfigureAwait(false);
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                else body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
        }

        // A coroutine waits on it frame by frame; the host waits in real time so a fetch finishes in a few frames.
        public bool isDone { get { task.Wait(TimeSpan.FromSeconds(10)); return task.IsCompleted; } }

        public string text { get { return isDone && body != null ? System.Text.Encoding.UTF8.GetString(body) : ""; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (!isDone || body == null) return;
            tex.data = body;
            if (body.Length > 24 && body[0] == 0x89 && body[1] == (byte)'P')
            {
                tex.width = body[16] << 24 | body[17] << 16 | body[18] << 8 | body[19];
                tex.height = body[20] << 24 | body[21] << 16 | body[22] << 8 | body[23];
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Unity's social API namespace: the game imports it and calls nothing in it.
    internal sealed class Local { }
}
