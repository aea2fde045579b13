// Stand-in for Unity's engine: rendering data (Sprite, Material, renderers, Font, RenderTexture); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    /// <summary>
    /// Empty here; Unity's RenderTexture carries a size, a format and other settings.
    /// </summary>
    public class RenderTexture : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [SerializeField] Material m_Material;
        Material instance; // this renderer's own copy, made on the first read of material

        // As Unity: reading material gives this renderer its own instance of the shared material.
        public Material material
        {
            get
            {
                if (instance == null || m_Material != instance)
                {
                    instance = m_Material != null ? new Material(m_Material) : new Material("Default-Material");
                    instance.name += " (Instance)";
                    m_Material = instance;
                }
                return instance;
            }
            set => m_Material = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = { Vector3.zero, Vector3.forward };
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set { var p = new Vector3[value]; System.Array.Copy(m_Positions, p, System.Math.Min(value, m_Positions.Length)); m_Positions = p; }
        }

        // As Unity, copies as many positions as positionCount holds.
        public void SetPositions(Vector3[] positions) =>
            System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));
    }

    /// <summary>
    /// Adds nothing to Renderer here; Unity's TrailRenderer has time, width and color settings.
    /// </summary>
    public class TrailRenderer : Renderer
    {
    }
}
