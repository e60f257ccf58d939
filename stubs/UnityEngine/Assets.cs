// A stand-in for the Unity engine: its assets, sound and JSON. Sound and sight are lines on
// standard output.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Loads Resources/path.* from the build output, or null when there is no such file. The
        /// files are blank placeholders: a prefab gives a root named after the file with one
        /// child whose Renderer shows a Texture of the same name.
        /// </summary>
        public static Object Load(string path, Type type) {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0) {
                return null;
            }
            if (type != typeof(GameObject)) {
                Object asset = type == typeof(AudioClip) ? new AudioClip() : new Texture();
                asset.name = name;
                return asset;
            }
            GameObject root = new GameObject(name, false);
            GameObject model = new GameObject("model", false);
            model.transform.SetParent(root.transform);
            model.AddComponent<Renderer>().material.mainTexture = new Texture { name = name };
            return root;
        }
    }

    public class Texture : Object
    {
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        /// <summary>
        /// Each copy gets a Material of its own.
        /// </summary>
        internal override Component Copy() {
            Renderer copy = (Renderer) base.Copy();
            copy.material = new Material { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = lengthSamples / (float) frequency };
        }
    }

    /// <summary>
    /// Plays for the clip's length of game time.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        float playedAt = float.NegativeInfinity;

        public bool isPlaying { get { return Time.time < playedAt + clip.length; } }

        public void Play() {
            playedAt = Time.time;
            Engine.Print(gameObject.name + " plays " + clip.name);
        }

        public void Stop() {
            if (isPlaying) {
                Engine.Print(gameObject.name + " stops " + clip.name);
            }
            playedAt = float.NegativeInfinity;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
            Engine.Print("Playing " + clip.name + " at " + position);
        }
    }

    /// <summary>
    /// Hands the JSON work on to System.Text.Json, with Unity's rules: public and [SerializeField]
    /// fields, objects built through their parameterless constructor, public or not.
    /// </summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseFields } }
        };

        static void UseFields(JsonTypeInfo info) {
            if (info.Kind != JsonTypeInfoKind.Object) {
                return;
            }
            info.CreateObject = () => Activator.CreateInstance(info.Type, true);
            info.Properties.Clear();
            foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (field.IsPublic || field.IsDefined(typeof(SerializeField))) {
                    JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    property.Get = field.GetValue;
                    property.Set = field.SetValue;
                    info.Properties.Add(property);
                }
            }
        }

        public static string ToJson(object obj) {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
