// Stand-in for Unity: GUIElement, GUITexture and GUIText (screen-space HUD pieces), Font and GUISkin.
// Nothing is drawn; they keep their values, and HitTest checks a point against the element's
// rectangle on the screen.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        /// <summary>True when the screen point (pixels, origin bottom left) lies in GetScreenRect().</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            return GetScreenRect().Contains(screenPosition);
        }

        /// <summary>Where the element sits on the screen, in pixels with the origin at the bottom left.</summary>
        public virtual Rect GetScreenRect()
        {
            return new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>The transform's x and y as fractions of the screen (how Unity places GUI elements), in pixels.</summary>
        internal Vector2 ViewportAnchor()
        {
            Vector3 p = transform.position;
            return new Vector2(p.x * Screen.width, p.y * Screen.height);
        }
    }

    /// <summary>A flat image at the transform's screen fraction, offset and sized by pixelInset.</summary>
    public sealed class GUITexture : GUIElement
    {
        public Texture texture { get; set; }

        /// <summary>Tint; (0.5, 0.5, 0.5, 0.5) draws the image unchanged.</summary>
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public Rect pixelInset { get; set; }

        public override Rect GetScreenRect()
        {
            Vector2 anchor = ViewportAnchor();
            Rect inset = pixelInset;
            return new Rect(anchor.x + inset.x, anchor.y + inset.y, inset.width, inset.height);
        }
    }

    /// <summary>A line of text at the transform's screen fraction plus pixelOffset, placed by anchor.</summary>
    public sealed class GUIText : GUIElement
    {
        private const int DefaultFontSize = 16;

        public string text { get; set; } = "";
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public Vector2 pixelOffset { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>Size in pixels; 0 means the font's own size.</summary>
        public int fontSize { get; set; }

        public Material material { get; set; }

        /// <summary>The text's box, estimated: each character half the font size wide, each line
        /// the font size high, placed around the anchor point.</summary>
        public override Rect GetScreenRect()
        {
            float size = fontSize > 0 ? fontSize : DefaultFontSize;
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                if (line.Length > longest)
                {
                    longest = line.Length;
                }
            }
            float w = longest * size * 0.5f;
            float h = lines.Length * size;
            Vector2 p = ViewportAnchor() + pixelOffset;
            float left;
            switch (anchor)
            {
                case TextAnchor.UpperCenter:
                case TextAnchor.MiddleCenter:
                case TextAnchor.LowerCenter:
                    left = p.x - w / 2f;
                    break;
                case TextAnchor.UpperRight:
                case TextAnchor.MiddleRight:
                case TextAnchor.LowerRight:
                    left = p.x - w;
                    break;
                default:
                    left = p.x;
                    break;
            }
            float bottom;
            switch (anchor)
            {
                case TextAnchor.UpperLeft:
                case TextAnchor.UpperCenter:
                case TextAnchor.UpperRight:
                    bottom = p.y - h;
                    break;
                case TextAnchor.MiddleLeft:
                case TextAnchor.MiddleCenter:
                case TextAnchor.MiddleRight:
                    bottom = p.y - h / 2f;
                    break;
                default:
                    bottom = p.y;
                    break;
            }
            return new Rect(left, bottom, w, h);
        }
    }

    public sealed class Font : Object
    {
    }

    /// <summary>The look of OnGUI controls; only its font is kept.</summary>
    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
    }
}
