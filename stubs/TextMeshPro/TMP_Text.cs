// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI (the package can't be had here).
// Rich text: <link="ID">..</link> becomes a link over its characters, every other <tag> is dropped,
// and "\n" (a newline or the two characters \ n) starts a new line. Characters sit on a fixed grid
// from the rect's top-left corner (10 x 20 units each, no wrapping); with
// TextOverflowModes.Page each page holds as many lines as the rect's height fits.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum FontStyles
    {
        Normal = 0,
        Strikethrough = 64
    }

    public enum TextOverflowModes
    {
        Page = 5
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private const float CharacterWidth = 10f;
        private const float LineHeight = 20f;

        private static readonly Regex Tag = new Regex("<(/?)([^<>=]*)(?:=[\"']?([^\"'<>]*)[\"']?)?>|\\\\n");
        private static readonly Regex Placeholder = new Regex("\\{(\\d+)(?::(\\d+))?\\}");

        [SerializeField] private string m_text = "";
        [SerializeField] private FontStyles m_fontStyle;
        [SerializeField] private TextOverflowModes m_overflowMode;
        [SerializeField] private int m_pageToDisplay = 1;
        [SerializeField] private int m_maxVisibleCharacters = 99999;
        [SerializeField] private int m_maxVisibleLines = 99999;

        private TMP_TextInfo parsedInfo;
        private string parsedText;
        private Rect parsedRect;
        private bool paged;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        public TextOverflowModes overflowMode { get => m_overflowMode; set => m_overflowMode = value; }
        /// <summary>
        /// In this stub pageToDisplay, maxVisibleCharacters and maxVisibleLines can only be read,
        /// while TMP_Text also lets them be set.
        /// </summary>
        public int pageToDisplay => m_pageToDisplay;
        public int maxVisibleCharacters => m_maxVisibleCharacters;
        public int maxVisibleLines => m_maxVisibleLines;

        /// Laid out again whenever the text, the overflow mode or the rect changed.
        public TMP_TextInfo textInfo
        {
            get
            {
                if (parsedInfo == null || parsedText != m_text || !parsedRect.Equals(rectTransform.rect) || paged != (m_overflowMode == TextOverflowModes.Page))
                {
                    ForceMeshUpdate();
                }

                return parsedInfo;
            }
        }

        public void SetText(string sourceText) => text = sourceText;

        public void SetText(string sourceText, float arg0) => SetText(sourceText, new[] { arg0 });

        public void SetText(string sourceText, float arg0, float arg1) => SetText(sourceText, new[] { arg0, arg1 });

        /// {i} is the i-th number; {i:d} writes it with d decimals.
        private void SetText(string sourceText, float[] args)
        {
            text = Placeholder.Replace(sourceText, m =>
            {
                int index = int.Parse(m.Groups[1].Value);
                if (index >= args.Length)
                {
                    return m.Value;
                }

                int decimals = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                return args[index].ToString("F" + decimals, CultureInfo.InvariantCulture);
            });
        }

        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            // Both arguments are ignored, so layout always runs, also on an inactive object.
            // TextMeshPro skips an inactive object unless ignoreActiveState is true.
            parsedText = m_text;
            parsedRect = rectTransform.rect;
            paged = m_overflowMode == TextOverflowModes.Page;
            int linesPerPage = paged && parsedRect.height >= LineHeight ? (int)(parsedRect.height / LineHeight) : int.MaxValue;

            var visible = new StringBuilder();
            var links = new List<TMP_LinkInfo>();
            int last = 0;
            int linkStart = -1;
            string linkId = null;
            foreach (Match m in Tag.Matches(m_text))
            {
                visible.Append(m_text, last, m.Index - last);
                last = m.Index + m.Length;
                if (m.Value == "\\n")
                {
                    visible.Append('\n');
                }
                else if (m.Groups[2].Value.Trim() == "link")
                {
                    if (m.Groups[1].Value == "")
                    {
                        linkStart = visible.Length;
                        linkId = m.Groups[3].Value;
                    }
                    else if (linkStart >= 0)
                    {
                        links.Add(new TMP_LinkInfo(linkId, linkStart, visible.Length - linkStart));
                        linkStart = -1;
                    }
                }
            }

            visible.Append(m_text, last, m_text.Length - last);

            var characters = new TMP_CharacterInfo[visible.Length];
            int line = 0;
            int column = 0;
            for (int i = 0; i < visible.Length; i++)
            {
                float top = parsedRect.yMax - line % linesPerPage * LineHeight;
                float left = parsedRect.xMin + column * CharacterWidth;
                characters[i] = new TMP_CharacterInfo
                {
                    lineNumber = line,
                    pageNumber = line / linesPerPage,
                    ascender = top,
                    descender = top - LineHeight,
                    bottomLeft = new Vector3(left, top - LineHeight, 0),
                    topRight = new Vector3(left + CharacterWidth, top, 0)
                };
                if (visible[i] == '\n')
                {
                    line++;
                    column = 0;
                }
                else
                {
                    column++;
                }
            }

            parsedInfo = new TMP_TextInfo
            {
                characterInfo = characters,
                linkInfo = links.ToArray(),
                linkCount = links.Count
            };
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
