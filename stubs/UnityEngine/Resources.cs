// Stand-in for the Unity engine's Resources (no engine on this machine): the prefabs the host
// registered, else files under the output's Resources folder, each loaded once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> s_prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> s_files = new Dictionary<string, Object>();
        static Font s_builtinFont;

        static readonly string[] s_extensions = { ".txt", ".bytes", ".json", ".wav", ".ogg", ".mp3", ".png", ".jpg", ".jpeg", ".ttf", ".otf" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                if (!s_prefabs.TryGetValue(path, out GameObject prefab))
                    World.Deferred(() => s_prefabs[path] = prefab = build(), true);
                return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
            }
            bool wantSprite = systemTypeInstance == typeof(Sprite);
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in s_extensions)
            {
                string file = basePath + extension;
                if (!File.Exists(file)) continue;
                string key = file + (wantSprite ? "|sprite" : "");
                if (!s_files.TryGetValue(key, out Object asset))
                    s_files[key] = asset = LoadFile(file, extension, wantSprite);
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        static Object LoadFile(string file, string extension, bool wantSprite)
        {
            Object asset;
            switch (extension)
            {
                case ".wav": case ".ogg": case ".mp3":
                    // Sound files give an empty AudioClip here; Unity decodes the audio data into
                    // the clip.
                    asset = new AudioClip();
                    break;
                case ".png": case ".jpg": case ".jpeg":
                    byte[] image = File.ReadAllBytes(file);
                    ImageSize(image, out int width, out int height);
                    var texture = new Texture2D(width, height) { name = Path.GetFileNameWithoutExtension(file) };
                    asset = wantSprite ? Sprite.Create(texture, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f)) : (Object)texture;
                    break;
                case ".ttf": case ".otf":
                    asset = new Font(Path.GetFileNameWithoutExtension(file));
                    break;
                default:
                    // Every other file, .bytes included, is read as text, so binary content may
                    // not survive, unlike Unity, whose TextAsset.bytes gives the file's raw bytes.
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        // Width and height from a PNG's IHDR or a JPEG's start-of-frame header (pixels are not
        // decoded; nothing draws them).
        static void ImageSize(byte[] data, out int width, out int height)
        {
            width = height = 1;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return;
            }
            for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return;
                }
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            // Only Font is served, as one shared font whatever the path; any other type gives null
            // here, while Unity also has built-in meshes and other assets.
            if (type != typeof(Font)) return null;
            return s_builtinFont ?? (s_builtinFont = new Font(Path.GetFileNameWithoutExtension(path)));
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees assets nothing references any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static void Reset()
        {
            s_prefabBuilders.Clear();
            s_prefabs.Clear();
            s_files.Clear();
        }
    }
}
