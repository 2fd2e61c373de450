// Stand-in for TextMeshPro's text components: TMP_Text and TextMeshProUGUI hold the text and its
// settings. Nothing is drawn; sizes come from a plain estimate (half an em for narrow characters, a
// full em for wide ones, lines of 1.2 em, wrapped at the rect's width), which also fills textInfo.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Center = 514
    }

    [System.Flags]
    public enum FontStyles { }

    public struct TMP_CharacterInfo
    {
        public char character;
        public bool isVisible;
        public Vector3 bottomLeft;
        public Vector3 topLeft;
        public Vector3 topRight;
    }

    public struct TMP_LinkInfo
    {
        internal string linkID;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() => linkID;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public static class TMP_TextUtilities
    {
        /// <summary>No glyphs are laid out on screen, so no link is ever under the pointer.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera) => -1;
    }

    public abstract class TMP_Text : MaskableGraphic, ILayoutElement
    {
        private const float LineHeight = 1.2f;
        private static readonly Regex s_Tag = new(@"<(/?)([a-zA-Z#]+)(=?[^<>]*)>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected float m_fontSizeMin = 18;
        [SerializeField] protected float m_fontSizeMax = 72;
        [SerializeField] protected bool m_enableAutoSizing;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TMP_SpriteAsset m_spriteAsset;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected FontStyles m_fontStyle;

        private TMP_TextInfo m_textInfo;

        public virtual string text
        {
            get => m_text;
            set
            {
                m_text = value ?? "";
                m_textInfo = null;
            }
        }

        public float alpha
        {
            get => color.a;
            set { var c = color; c.a = value; color = c; }
        }

        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public Material fontSharedMaterial { get => m_sharedMaterial != null ? m_sharedMaterial : m_fontAsset?.material; set => m_sharedMaterial = value; }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; m_textInfo = null; } }
        public float fontSizeMin { get => m_fontSizeMin; set => m_fontSizeMin = value; }
        public float fontSizeMax { get => m_fontSizeMax; set => m_fontSizeMax = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public bool richText { get => m_isRichText; set { m_isRichText = value; m_textInfo = null; } }
        public TMP_SpriteAsset spriteAsset { get => m_spriteAsset; set => m_spriteAsset = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }

        /// <summary>
        /// Built lazily on first read and dropped only when text, fontSize or richText is set, so a
        /// change of alignment, wrapping, auto-sizing or rect keeps the old layout until
        /// ForceMeshUpdate; TextMeshPro instead refreshes textInfo when it regenerates the mesh.
        /// </summary>
        public TMP_TextInfo textInfo => m_textInfo ??= Build();

        public float preferredWidth => GetPreferredValues(m_text).x;
        public float preferredHeight => GetPreferredValues(m_text, m_enableWordWrapping ? rectTransform.rect.width : 0, 0).y;
        float ILayoutElement.minHeight => 0;
        int ILayoutElement.layoutPriority => 0;

        /// <summary>Re-lays out the text now, auto-sizing the font first when that is on.</summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) => m_textInfo = Build();

        public Vector2 GetPreferredValues(string text) => GetPreferredValues(text, 0, 0);

        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            var lines = Layout(Parse(text, out _), m_fontSize, width);
            float w = 0;
            foreach (var line in lines) w = Mathf.Max(w, line.width);
            return new Vector2(w, lines.Count * m_fontSize * LineHeight);
        }

        private class Line
        {
            public readonly List<int> chars = new();
            public float width;
        }

        /// <summary>The characters as shown: rich-text tags left out (a sprite counts as one character), links noted.</summary>
        private List<char> Parse(string source, out List<TMP_LinkInfo> links)
        {
            var chars = new List<char>();
            links = new List<TMP_LinkInfo>();
            source ??= "";
            int i = 0, linkStart = -1;
            string linkId = null;
            while (i < source.Length)
            {
                var m = m_isRichText && source[i] == '<' ? s_Tag.Match(source, i) : null;
                if (m == null || !m.Success || m.Index != i)
                {
                    chars.Add(source[i++]);
                    continue;
                }
                // Every match of the tag pattern is left out of the shown characters, known or
                // not, while TextMeshPro shows a tag it does not recognise as plain text.
                i += m.Length;
                string name = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                if (name == "sprite") chars.Add('\uFFFC');
                else if (name == "br") chars.Add('\n');
                else if (name == "link" && !closing)
                {
                    linkId = m.Groups[3].Value.TrimStart('=').Trim('"', '\'');
                    linkStart = chars.Count;
                }
                else if (name == "link" && linkStart >= 0)
                {
                    links.Add(new TMP_LinkInfo { linkID = linkId, linkTextfirstCharacterIndex = linkStart, linkTextLength = chars.Count - linkStart });
                    linkStart = -1;
                }
            }
            return chars;
        }

        private static float Advance(char c, float size) => c == '\n' ? 0 : c >= '\u1100' ? size : size * 0.5f;

        /// <summary>Breaks the characters into lines no wider than width (0: no limit), at a space where one is at hand.</summary>
        private static List<Line> Layout(List<char> chars, float size, float width)
        {
            var lines = new List<Line>();
            if (chars.Count == 0) return lines;
            var line = new Line();
            lines.Add(line);
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (c == '\n')
                {
                    line.chars.Add(i);
                    line = new Line();
                    lines.Add(line);
                    continue;
                }
                float adv = Advance(c, size);
                if (width > 0 && line.width + adv > width && line.chars.Count > 0 && c != ' ')
                {
                    var next = new Line();
                    int space = line.chars.FindLastIndex(k => chars[k] == ' ');
                    if (space >= 0 && space < line.chars.Count - 1)
                    {
                        next.chars.AddRange(line.chars.GetRange(space + 1, line.chars.Count - space - 1));
                        line.chars.RemoveRange(space + 1, line.chars.Count - space - 1);
                    }
                    line.width = Measure(line, chars, size);
                    next.width = Measure(next, chars, size);
                    line = next;
                    lines.Add(line);
                }
                line.chars.Add(i);
                line.width += adv;
            }
            return lines;
        }

        private static float Measure(Line line, List<char> chars, float size)
        {
            float w = 0;
            foreach (int k in line.chars) w += Advance(chars[k], size);
            return w;
        }

        private TMP_TextInfo Build()
        {
            var rect = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            float wrap = m_enableWordWrapping ? rect.width : 0;
            var chars = Parse(m_text, out var links);
            if (m_enableAutoSizing)
            {
                float size = m_fontSizeMax;
                while (size > m_fontSizeMin && Layout(chars, size, wrap).Count * size * LineHeight > rect.height) size -= 1;
                m_fontSize = Mathf.Max(size, m_fontSizeMin);
            }
            var lines = Layout(chars, m_fontSize, wrap);
            float lineHeight = m_fontSize * LineHeight;
            // Reads the horizontal bits (2 centre, 4 right, else left) and the vertical bits (256
            // top, 1024 bottom, else middle), so Center, 514, is middle and centre; justified,
            // baseline and other TextMeshPro alignments fall back to these.
            int h = (int)m_textAlignment & 0xFF, v = (int)m_textAlignment & 0xFF00;
            float blockHeight = lines.Count * lineHeight;
            float top = v == 256 ? rect.yMax : v == 1024 ? rect.yMin + blockHeight : rect.yMax - (rect.height - blockHeight) / 2;
            // The array is exactly characterCount long, while TextMeshPro's usually has spare
            // entries past characterCount.
            var info = new TMP_TextInfo { characterCount = chars.Count, characterInfo = new TMP_CharacterInfo[chars.Count], linkInfo = links.ToArray() };
            for (int n = 0; n < lines.Count; n++)
            {
                float x = rect.xMin + (rect.width - lines[n].width) * (h == 2 ? 0.5f : h == 4 ? 1f : 0f);
                float yTop = top - n * lineHeight, yBottom = yTop - lineHeight;
                foreach (int k in lines[n].chars)
                {
                    float adv = Advance(chars[k], m_fontSize);
                    info.characterInfo[k] = new TMP_CharacterInfo
                    {
                        character = chars[k],
                        isVisible = !char.IsWhiteSpace(chars[k]),
                        bottomLeft = new Vector3(x, yBottom),
                        topLeft = new Vector3(x, yTop),
                        topRight = new Vector3(x + adv, yTop)
                    };
                    x += adv;
                }
            }
            return info;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
