// Stand-in for UnityEngine.Renderer and its kinds MeshRenderer, SkinnedMeshRenderer and
// TrailRenderer: they keep their state (enabled, materials, sorting order) and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        // Materials this renderer already copied for itself (the first read of .material/.materials
        // gives a private copy, as in Unity, so changing it leaves the shared asset alone).
        [System.NonSerialized] private Material[] m_Owned = new Material[0];

        [field: SerializeField] public bool enabled { get; set; } = true;

        [field: SerializeField] public int sortingOrder { get; set; }

        /// <summary>This renderer's own copy of its first material. A renderer that has none (a blank
        /// placeholder) gets a plain new material, so code that tints it finds one.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0 || m_Materials[0] == null)
                {
                    Material blank = new Material();
                    blank.name = "Default-Material";
                    SetFirst(blank);
                    m_Owned[0] = blank;
                    return blank;
                }
                return OwnedAt(0);
            }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = m_Materials[i] == null ? null : OwnedAt(i);
                }
                return result;
            }
            set { SetAll(value); }
        }

        private Material OwnedAt(int index)
        {
            if (m_Owned.Length != m_Materials.Length)
            {
                // A copy made by Instantiate shares the materials but owns none of them yet.
                m_Owned = new Material[m_Materials.Length];
            }
            if (!ReferenceEquals(m_Owned[index], m_Materials[index]))
            {
                Material copy = Object.Instantiate(m_Materials[index]);
                m_Materials[index] = copy;
                m_Owned[index] = copy;
            }
            return m_Materials[index];
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            if (m_Owned.Length != m_Materials.Length)
            {
                m_Owned = new Material[m_Materials.Length];
            }
            m_Materials[0] = value;
            m_Owned[0] = null;
        }

        private void SetAll(Material[] value)
        {
            m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
            m_Owned = new Material[m_Materials.Length];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }
}
