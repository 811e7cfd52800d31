// Stand-in for UnityEngine's assets and renderers: Sprite, Texture2D, Material, AudioClip,
// TextAsset, ScriptableObject, SpriteRenderer, AudioSource (no sound is made: it keeps its state
// and plays for the clip's length on unscaled time), and Resources.Load from src/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Texture2D : Object { }

    /// <summary>Blank placeholder art: the game's images are not here.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 64, 64);
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The name is ignored and the offset always goes to mainTextureOffset, whereas Unity keeps
        /// an offset for each named texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
    }

    /// <summary>A blank clip: silence of the given length.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
        [SerializeField] Material sharedMaterial = new Material();
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        bool playing, paused;
        float startedAt, pausedAt;

        /// <summary>
        /// Pitch is ignored and a looping clip's time keeps growing past its length, whereas
        /// Unity's time is the position within the clip and moves faster or slower with pitch.
        /// </summary>
        public float time => playing ? (paused ? pausedAt : Time.unscaledTime) - startedAt : 0f;
        public bool isPlaying => playing && !paused && clip != null && (loop || time < clip.length);

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }
        public void Stop() => playing = paused = false;
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static Resources()
        {
            Engine.resetHooks.Add(prefabs.Clear);
        }

        internal static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Stand-in member: the host registers the prefabs that scenes and data name by path.</summary>
        public static void AddPrefab(string path, GameObject prefab) => prefabs[path] = Engine.MakePrefab(prefab);

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (!prefabs.TryGetValue(path, out var go)) return null;
                return type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            // Sprites and clips come back for any path, even with no file behind it, whereas Unity
            // returns null for a missing asset.
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            if (type == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            var file = Directory.Exists(Path.GetDirectoryName(Path.Combine(root, path)))
                ? Array.Find(Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path))), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null) return null;
            var text = File.ReadAllText(file);
            if (type == typeof(TextAsset)) return new TextAsset { name = Path.GetFileName(path), text = text };
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new AssetReferenceConverter());
            var asset = (Object)JsonConvert.DeserializeObject(text, type, settings);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1f, isDone = true };

        /// <summary>Asset references in data files: a prefab's Resources path; art loads blank.</summary>
        class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                return token.Type == JTokenType.String ? Load((string)token, t) : null;
            }
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
