// Stand-in for TextMesh Pro's UI text (TMP_Text, TextMeshProUGUI): nothing is drawn, it holds its text and colour.
// For links, the visible characters are laid out as one line spread evenly across the rect.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }

        /// <summary>The text's links, read from its &lt;link="id"&gt;...&lt;/link&gt; tags.</summary>
        public TMP_TextInfo textInfo { get { return TMP_TextInfo.Parse(m_text ?? ""); } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public struct TMP_LinkInfo
    {
        internal string id;

        /// <summary>Index of the first visible character of the link, and how many it has.</summary>
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;

        public string GetLinkID() { return id; }
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        static readonly Regex Tag = new Regex("<(/?)([a-zA-Z]+)(?:=\"?([^\">]*)\"?)?>");

        internal static TMP_TextInfo Parse(string text)
        {
            var info = new TMP_TextInfo();
            var links = new List<TMP_LinkInfo>();
            int visible = 0, at = 0, open = -1;
            foreach (Match tag in Tag.Matches(text))
            {
                visible += tag.Index - at;
                at = tag.Index + tag.Length;
                if (tag.Groups[2].Value != "link") continue;
                if (tag.Groups[1].Value == "")
                {
                    links.Add(new TMP_LinkInfo { id = tag.Groups[3].Value, linkTextfirstCharacterIndex = visible });
                    open = links.Count - 1;
                }
                else if (open >= 0)
                {
                    var link = links[open];
                    link.linkTextLength = visible - link.linkTextfirstCharacterIndex;
                    links[open] = link;
                    open = -1;
                }
            }
            info.characterCount = visible + text.Length - at;
            info.linkInfo = links.ToArray();
            info.linkCount = links.Count;
            return info;
        }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>Index of the link under the screen position, else -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector2 local;
            var rect = text.rectTransform;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, position, camera, out local) || !rect.rect.Contains(local)) return -1;
            var info = text.textInfo;
            if (info.characterCount == 0) return -1;
            int character = Mathf.Min(info.characterCount - 1, (int)((local.x - rect.rect.xMin) / rect.rect.width * info.characterCount));
            for (int i = 0; i < info.linkCount; i++)
            {
                var link = info.linkInfo[i];
                if (character >= link.linkTextfirstCharacterIndex && character < link.linkTextfirstCharacterIndex + link.linkTextLength) return i;
            }
            return -1;
        }
    }
}
