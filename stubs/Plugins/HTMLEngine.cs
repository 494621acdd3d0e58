// Stands in for the HTMLEngine library and its NGUI back end (HtEngine, HtColor, PoolableObject,
// Core.Reader, NGUI.NGUIDevice), as src/UIHtmlLabel.cs and the HTMLEngine files of src/ use them.
// The NGUIHTML component is in NGUIHTML.cs. It shows the text without its markup; links become
// child objects that pass a click on to the label's link function.
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace HTMLEngine
{
    /// <summary>
    /// Base of the objects an object pool hands out (see ObjectPoolHandler).
    /// </summary>
    public abstract class PoolableObject
    {
    }

    /// <summary>
    /// A colour as "#RRGGBB" or "#RRGGBBAA" gives it.
    /// </summary>
    public struct HtColor
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public static HtColor Parse(string text)
        {
            string hex = text.TrimStart('#');
            HtColor color = new HtColor();
            color.R = System.Convert.ToByte(hex.Substring(0, 2), 16);
            color.G = System.Convert.ToByte(hex.Substring(2, 2), 16);
            color.B = System.Convert.ToByte(hex.Substring(4, 2), 16);
            color.A = hex.Length >= 8 ? System.Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
            return color;
        }
    }

    /// <summary>
    /// Engine settings shared by all html labels, and the device they draw through.
    /// </summary>
    public static class HtEngine
    {
        /// <summary>
        /// Message a clicked link sends to the label object, with the link's object as argument.
        /// </summary>
        public static string LinkFunctionName;
        public static HtColor LinkHoverColor;
        public static float LinkPressedFactor;

        internal static NGUI.NGUIDevice Device;

        public static void RegisterDevice(NGUI.NGUIDevice device)
        {
            Device = device;
        }
    }
}

namespace HTMLEngine.Core
{
    /// <summary>
    /// Reads html text piece by piece: a run of text (entities decoded) or one tag with its
    /// attributes. A '&lt;' that starts no tag is text.
    /// </summary>
    internal class Reader
    {
        private readonly string m_strHtml;
        private int m_nPos;

        public bool IsTag;
        public bool IsClosing;
        public string TagName;
        public string Text;
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();

        public Reader(string html)
        {
            m_strHtml = html ?? string.Empty;
        }

        /// <summary>
        /// Moves to the next piece; false at the end of the text.
        /// </summary>
        public bool Read()
        {
            if (m_nPos >= m_strHtml.Length)
            {
                return false;
            }
            if (IsTagStart(m_nPos))
            {
                ReadTag();
                return true;
            }
            int start = m_nPos;
            m_nPos++;
            while (m_nPos < m_strHtml.Length && !IsTagStart(m_nPos))
            {
                m_nPos++;
            }
            IsTag = false;
            Text = WebUtility.HtmlDecode(m_strHtml.Substring(start, m_nPos - start));
            return true;
        }

        private bool IsTagStart(int pos)
        {
            if (m_strHtml[pos] != '<' || pos + 1 >= m_strHtml.Length || m_strHtml.IndexOf('>', pos) < 0)
            {
                return false;
            }
            char next = m_strHtml[pos + 1];
            return char.IsLetter(next) || next == '/';
        }

        private void ReadTag()
        {
            IsTag = true;
            Attributes.Clear();
            m_nPos++;
            IsClosing = m_strHtml[m_nPos] == '/';
            if (IsClosing)
            {
                m_nPos++;
            }
            TagName = ReadName().ToLowerInvariant();
            while (m_nPos < m_strHtml.Length && m_strHtml[m_nPos] != '>')
            {
                char c = m_strHtml[m_nPos];
                if (char.IsWhiteSpace(c) || c == '/')
                {
                    m_nPos++;
                    continue;
                }
                string name = ReadName().ToLowerInvariant();
                if (name.Length == 0)
                {
                    m_nPos++;
                    continue;
                }
                string value = string.Empty;
                if (m_nPos < m_strHtml.Length && m_strHtml[m_nPos] == '=')
                {
                    m_nPos++;
                    value = ReadValue();
                }
                Attributes[name] = value;
            }
            m_nPos++;
        }

        private string ReadName()
        {
            int start = m_nPos;
            while (m_nPos < m_strHtml.Length && (char.IsLetterOrDigit(m_strHtml[m_nPos]) || m_strHtml[m_nPos] == '-' || m_strHtml[m_nPos] == '_'))
            {
                m_nPos++;
            }
            return m_strHtml.Substring(start, m_nPos - start);
        }

        private string ReadValue()
        {
            if (m_nPos >= m_strHtml.Length)
            {
                return string.Empty;
            }
            char quote = m_strHtml[m_nPos];
            int start;
            if (quote == '\'' || quote == '"')
            {
                start = ++m_nPos;
                while (m_nPos < m_strHtml.Length && m_strHtml[m_nPos] != quote)
                {
                    m_nPos++;
                }
                string quoted = m_strHtml.Substring(start, m_nPos - start);
                if (m_nPos < m_strHtml.Length)
                {
                    m_nPos++;
                }
                return WebUtility.HtmlDecode(quoted);
            }
            start = m_nPos;
            while (m_nPos < m_strHtml.Length && !char.IsWhiteSpace(m_strHtml[m_nPos]) && m_strHtml[m_nPos] != '>')
            {
                m_nPos++;
            }
            return WebUtility.HtmlDecode(m_strHtml.Substring(start, m_nPos - start));
        }
    }
}

namespace HTMLEngine.NGUI
{
    /// <summary>
    /// Draws for NGUIHTML: the text as a UILabel child, each link as a named child with its own
    /// UILabel and a NGUILink that takes the click.
    /// </summary>
    public class NGUIDevice
    {
        internal UILabel DrawText(Transform parent, string name, string text)
        {
            Transform child = parent.Find(name);
            GameObject go = child != null ? child.gameObject : NewChild(parent, name);
            UILabel label = go.GetComponent<UILabel>();
            if (label == null)
            {
                label = go.AddComponent<UILabel>();
            }
            label.text = text;
            return label;
        }

        internal NGUILink DrawLink(Transform parent, string name, string text)
        {
            GameObject go = NewChild(parent, name);
            go.AddComponent<UILabel>().text = text;
            return go.AddComponent<NGUILink>();
        }

        private static GameObject NewChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }
    }

    /// <summary>
    /// A link of an html label: a click sends HtEngine.LinkFunctionName to the label object with
    /// this link's object, whose name is the link's id.
    /// </summary>
    public class NGUILink : MonoBehaviour
    {
        void OnClick()
        {
            if (transform.parent != null && !string.IsNullOrEmpty(HtEngine.LinkFunctionName))
            {
                transform.parent.gameObject.SendMessage(HtEngine.LinkFunctionName, gameObject);
            }
        }
    }
}
