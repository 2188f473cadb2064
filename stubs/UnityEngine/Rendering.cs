/*
 * Stand-in for the engine's (UnityEngine's) graphics and scene components: assets (Material,
 * Sprite, Font, TextAsset, Mesh), renderers, TextMesh, Camera, BoxCollider2D, Gradient,
 * ParticleSystem and an IMGUI that draws nothing but measures text. Nothing is drawn; the values
 * are kept for the scripts and the host to read.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        /// <summary>
        /// The text only becomes the material's name. In Unity this constructor takes shader
        /// source.
        /// </summary>
        public Material(string contents)
        {
            name = contents;
        }

        public Material(Material source)
        {
            // Only the name and colour are copied, while Unity copies every property of the source
            // material.
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material m_Material;
        private bool ownsMaterial;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    m_Material = m_Material == null ? new Material("Default-Material") : new Material(m_Material);
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; ownsMaterial = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        [SerializeField]
        private string m_Text;
        [SerializeField]
        private Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class MeshCollider : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>Whether the world point lies in the box, scaled with the object (rotation left out).</summary>
        public override bool OverlapPoint(Vector2 point)
        {
            var scale = transform.lossyScale;
            var center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            return Math.Abs(point.x - center.x) <= size.x * Math.Abs(scale.x) / 2 && Math.Abs(point.y - center.y) <= size.y * Math.Abs(scale.y) / 2;
        }
    }

    /// <summary>An orthographic camera; screen points run from the lower left corner.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main =>
            Engine.LiveObjects().Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// Only position and orthographicSize are used. Camera rotation is ignored here, unlike in
        /// Unity. Example at 1024×768 with size 5: HalfWidth is 5×1024/768 ≈ 6.67, so screen (0,0)
        /// maps to the camera's x−6.67 and y−5.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(
            transform.position.x + (position.x / Screen.width * 2 - 1) * HalfWidth,
            transform.position.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
            transform.position.z + position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(
            ((position.x - transform.position.x) / HalfWidth + 1) / 2 * Screen.width,
            ((position.y - transform.position.y) / orthographicSize + 1) / 2 * Screen.height,
            position.z - transform.position.z);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Colours and alphas blended linearly between their keys; white without keys.</summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField]
        private GradientColorKey[] colorKeys = new GradientColorKey[0];
        [SerializeField]
        private GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys.OrderBy(k => k.time).ToArray();
            this.alphaKeys = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        public Color Evaluate(float time)
        {
            var color = Blend(colorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.white);
            color.a = Blend(alphaKeys.Select(k => (k.time, new Color(0, 0, 0, k.alpha))).ToArray(), time, Color.white).a;
            return color;
        }

        private static Color Blend((float time, Color color)[] keys, float time, Color none)
        {
            if (keys.Length == 0)
                return none;
            var next = Array.FindIndex(keys, k => k.time >= time);
            if (next <= 0)
                return keys[next < 0 ? keys.Length - 1 : 0].color;
            var previous = keys[next - 1];
            return Color.Lerp(previous.color, keys[next].color, (time - previous.time) / (keys[next].time - previous.time));
        }
    }

    /// <summary>Plays from its creation and is alive for its duration.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 5;
        private readonly float startTime = Time.time;

        /// <summary>
        /// Looping is not modelled, so IsAlive turns false once duration has passed since creation.
        /// In Unity, a looping system stays alive while it keeps emitting.
        /// </summary>
        public bool IsAlive() => Time.time - startTime < duration;
    }

    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; } = 12;
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }

        /// <summary>Half the font size a character wide, the font size a line high.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            var lines = content.text.Split('\n');
            // Rich-text tags and the font are not considered, so any markup counts as characters.
            // Example: "ab\ncde" at size 12 gives 3×6 = 18 wide and 2×12 = 24 high.
            return new Vector2(lines.Max(l => l.Length) * fontSize / 2f, lines.Length * fontSize);
        }
    }

    public class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
