// Stand-in for UnityEngine.Resources: loads assets from files under EngineLoop.ResourcesRoot
// (.prefab JSON -> GameObject template, .txt -> TextAsset, .wav -> AudioClip, .mat -> Material,
// .png -> Texture2D or Sprite); each asset is loaded once and then shared.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only these five file kinds are ever found, whereas Unity's Resources also loads other
        /// imported kinds such as .ogg or .mp3 audio.
        /// </summary>
        private static readonly string[] s_Extensions = { ".prefab", ".txt", ".wav", ".mat", ".png" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The asset at path (no extension) that is a systemTypeInstance, or null. A Component type
        /// gives that component of a prefab's root.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            foreach (string ext in s_Extensions)
            {
                if (!Fits(ext, systemTypeInstance)) continue;
                string file = FindFile(path, ext);
                if (file == null) continue;
                Object asset = LoadFile(file, ext, path, systemTypeInstance == typeof(Sprite));
                if (asset == null) continue;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    Component c = ((GameObject)asset).GetComponent(systemTypeInstance);
                    if (!ReferenceEquals(c, null)) return c;
                    continue;
                }
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded here, and the operation is already finished when it is returned, so
        /// a coroutine yielding it goes on at once. In Unity the unload runs in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Progress = 1f;
            op.m_IsDone = true;
            return op;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        private static bool Fits(string ext, Type type)
        {
            if (type == typeof(Object)) return true;
            switch (ext)
            {
                case ".prefab": return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
                case ".txt": return type.IsAssignableFrom(typeof(TextAsset));
                case ".wav": return type.IsAssignableFrom(typeof(AudioClip));
                case ".mat": return type.IsAssignableFrom(typeof(Material));
                case ".png": return type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite);
            }
            return false;
        }

        // The file for path + ext under the root; matches names case-insensitively if no exact match.
        private static string FindFile(string path, string ext)
        {
            string root = EngineLoop.ResourcesRoot;
            string exact = Path.Combine(root, path + ext);
            if (File.Exists(exact)) return exact;
            if (!Directory.Exists(root)) return null;
            string[] parts = (path + ext).Split('/', '\\');
            string current = root;
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string found = null;
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                foreach (string e in entries)
                {
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        found = e;
                        break;
                    }
                }
                if (found == null) return null;
                current = found;
            }
            return current;
        }

        private static Object LoadFile(string file, string ext, string path, bool asSprite)
        {
            string key = Path.GetFullPath(file) + (asSprite ? "#sprite" : "");
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            try
            {
                switch (ext)
                {
                    case ".prefab":
                        asset = PrefabLoader.Load(File.ReadAllText(file), name, path);
                        break;
                    case ".txt":
                        TextAsset ta = new TextAsset();
                        ta.m_Text = File.ReadAllText(file, Encoding.UTF8);
                        asset = ta;
                        break;
                    case ".wav":
                        // Only the clip's length is taken from the file and no samples are kept,
                        // unlike a Unity AudioClip, which holds the decoded audio.
                        AudioClip clip = new AudioClip();
                        clip.m_Length = WavLength(File.ReadAllBytes(file));
                        asset = clip;
                        break;
                    case ".mat":
                        asset = LoadMaterial(File.ReadAllText(file));
                        break;
                    case ".png":
                        // None of the PNG's bytes are read, so nothing from the image file reaches
                        // the texture, unlike Unity, where the loaded texture carries the imported
                        // pixels.
                        Texture2D tex = new Texture2D();
                        tex.m_Name = name;
                        tex.m_IsResourceAsset = true;
                        if (asSprite)
                        {
                            // The sprite gets its own Texture2D, separate from the one that a
                            // Texture2D load of the same path returns. In Unity the sprite's
                            // texture is that same imported texture.
                            Sprite sprite = new Sprite();
                            sprite.m_Texture = tex;
                            asset = sprite;
                        }
                        else
                        {
                            asset = tex;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
                return null;
            }
            if (asset == null) return null;
            if (!(asset is GameObject)) asset.m_Name = name;
            asset.m_IsResourceAsset = true;
            s_Cache[key] = asset;
            return asset;
        }

        private static Material LoadMaterial(string json)
        {
            Material m = new Material();
            if (string.IsNullOrWhiteSpace(json)) return m;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement c;
                // Only a "color" entry is read from the material file, and any other property it
                // holds is dropped.
                if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("color", out c))
                {
                    m.color = (Color)PrefabLoader.ConvertStandalone(c, typeof(Color));
                }
            }
            return m;
        }

        // Seconds of sound in a PCM WAV file (0 if the header cannot be read).
        private static float WavLength(byte[] b)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return 0f;
            int channels = 0, rate = 0, bits = 0;
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && body + 16 <= b.Length)
                {
                    channels = BitConverter.ToInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToInt16(b, body + 14);
                }
                else if (id == "data")
                {
                    int bytesPerFrame = channels * bits / 8;
                    if (rate <= 0 || bytesPerFrame <= 0) return 0f;
                    return (float)Math.Min(size, b.Length - body) / bytesPerFrame / rate;
                }
                pos = body + size + (size & 1);
            }
            return 0f;
        }
    }
}
