// Stand-in for Unity's SceneManagement, Resources, TextAsset and JsonUtility. Scenes are registered by the
// host (name, build index and a method that builds the scene's objects); resources are files under the
// "Resources" folder beside the program, with blank audio placeholders for what is not a text file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(Scene scene, Action build)> registered = new List<(Scene, Action)>();
        static Scene active;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Stand-in only: the host registers each scene with the method that builds its objects.</summary>
        public static void Register(string name, int buildIndex, Action build) { registered.Add((new Scene { name = name, buildIndex = buildIndex }, build)); }

        public static Scene GetActiveScene() { return active; }
        /// <summary>
        /// The scene is unloaded and rebuilt before this call returns, while Unity finishes a
        /// LoadScene call in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Load(Find(s => s.name == sceneName, sceneName)); }
        public static void LoadScene(int buildIndex) { Load(Find(s => s.buildIndex == buildIndex, "#" + buildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var entry = Find(s => s.name == sceneName, sceneName);
            var op = new AsyncOperation();
            Engine.endOfFrame.Add(Progress);
            void Progress()
            {
                // Progress rises in fixed steps of 0.3 per end of frame, reaching 0.9 on the
                // third. The load then happens at a later end of frame, once activation is
                // allowed.
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
                if (!op.allowSceneActivation) return;
                Engine.endOfFrame.Remove(Progress);
                Load(entry);
                op.progress = 1f;
                op.isDone = true;
            }
            return op;
        }

        static (Scene scene, Action build) Find(Func<Scene, bool> match, string what)
        {
            foreach (var r in registered) if (match(r.scene)) return r;
            // An unknown scene throws here, where Unity logs this message as an error and loads
            // nothing.
            throw new ArgumentException("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings");
        }

        static void Load((Scene scene, Action build) entry)
        {
            Scene previous = active;
            Engine.UnloadScene();
            active = entry.scene;
            Time.levelLoadTime = Time.time;
            entry.build();
            activeSceneChanged?.Invoke(previous, active);
        }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // Any path with no matching file yields a 10-second audio clip named by the path's
            // last part, where Unity returns null for a missing resource.
            return new AudioClip(Path.GetFileName(path), 10f);
        }
        public static ResourceRequest LoadAsync(string path)
        {
            var request = new ResourceRequest { asset = Load(path), progress = 1f, isDone = true };
            return request;
        }
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : null;
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToList() : new List<object>();
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (object x in items) l.Add(x);
                return l;
            }
            object o = Activator.CreateInstance(t, true);
            if (e.ValueKind != JsonValueKind.Object) return o;
            for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !f.IsNotSerialized && e.TryGetProperty(f.Name, out JsonElement v))
                        f.SetValue(o, Read(v, f.FieldType));
            return o;
        }
    }
}
