// Stand-in for the engine's asset types the game loads or holds: TextAsset, AudioClip, Texture,
// Texture2D, Sprite and Material (state only; nothing is played or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These asset types hold state only: text and length sit in internal fields, and Material
    /// keeps set values in dictionaries keyed by property name, which CloneAsset copies so that
    /// setting a value on a clone leaves the source unchanged.
    /// </summary>
    public class TextAsset : Object
    {
        internal string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
        }
    }

    public sealed class AudioClip : Object
    {
        internal float m_Length;

        /// <summary>Duration in seconds (from the WAV header).</summary>
        public float length
        {
            get { return m_Length; }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public sealed class Sprite : Object
    {
        internal Texture2D m_Texture;
    }

    /// <summary>Keeps the colours, floats and textures set on it by property name ("_Color" is color).</summary>
    public class Material : Object
    {
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        private Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : (propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f));
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        private void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.m_Colors = new Dictionary<string, Color>(m_Colors);
            copy.m_Floats = new Dictionary<string, float>(m_Floats);
            copy.m_Textures = new Dictionary<string, Texture>(m_Textures);
            return copy;
        }
    }
}
