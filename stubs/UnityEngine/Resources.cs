// Stand-in for Unity's engine (UnityEngine): loading of assets. There are no prefabs, art or sounds
// here: a prefab or clip is a blank placeholder; a text asset is a JSON file beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// A component type gives a blank prefab holding that component (an asset: it gets no
        /// messages); a TextAsset reads Resources/&lt;path&gt;.json beside the program, or null when
        /// there is none; any other asset is a blank one named by the path. Each is loaded once.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue((typeof(T), path), out var asset))
            {
                asset = assets[(typeof(T), path)] = Create<T>(path);
            }

            return (T) asset;
        }

        private static T Create<T>(string path) where T : Object
        {
            var name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return File.Exists(file) ? (T) (Object) new TextAsset {name = name, text = File.ReadAllText(file)} : null;
            }

            if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
            {
                var prefab = new GameObject(name) {isAsset = true};
                EngineLoop.objects.Remove(prefab);
                return typeof(T) == typeof(GameObject) ? (T) (Object) prefab : (T) (Object) prefab.AddComponent(typeof(T));
            }

            var asset = (T) Activator.CreateInstance(typeof(T));
            asset.name = name;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// A sound; there is no sound device here, so it has only its name.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays a clip by logging its name, as there is no sound device.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Debug.Log("sound: " + clip.name);
        }
    }
}
