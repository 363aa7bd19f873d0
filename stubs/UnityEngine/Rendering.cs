// Stands in for Unity's rendering objects, kept as plain state: Material, Sprite, Renderer, MeshRenderer,
// SkinnedMeshRenderer, TrailRenderer, SpriteRenderer, Gizmos (no effect at run time) and LayerMask.
namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Color m_Color = Color.white;

        public Material() { }

        public Material(Material _Source)
        {
            name = _Source.name;
            m_Color = _Source.m_Color;
        }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        // Set once this renderer has its own copies of its materials (Unity's .material / .materials getters).
        [System.NonSerialized] private bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        /// <summary>The renderer's own material: the first read copies the shared one.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { SetFirst(value); m_Instanced = true; }
        }

        /// <summary>A copy of the array of the renderer's own materials; assigning replaces them.</summary>
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }

        private void SetFirst(Material _Material)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = _Material;
        }

        private void Instance()
        {
            if (m_Instanced)
            {
                return;
            }
            m_Instanced = true;
            Material[] _Copies = new Material[m_Materials.Length];
            for (int i = 0; i < _Copies.Length; i++)
            {
                _Copies[i] = m_Materials[i] != null ? new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" } : null;
            }
            m_Materials = _Copies;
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
        public void Clear()
        {
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 _Center, Vector3 _Size) { }
    }

    [System.Serializable]
    public struct LayerMask
    {
    }
}
