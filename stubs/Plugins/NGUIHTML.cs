// Stands in for NGUIHTML, the html label component of HTMLEngine's NGUI back end (global
// namespace, as ChatInterFlowPanel.cs and MainBgPanel.cs use it without a using). It shows its
// html without the markup through the registered NGUIDevice and makes its links clickable.
using System.Collections.Generic;
using System.Text;
using HTMLEngine;
using HTMLEngine.Core;
using HTMLEngine.NGUI;
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
    public enum AutoScrollType
    {
        NONE,
        AUTO_BOTTOM,
    }

    public string html;
    public int maxLineWidth;
    public AutoScrollType autoScroll;

    private string m_strShown;

    /// <summary>
    /// A new html is drawn on the next frame.
    /// </summary>
    void Update()
    {
        if (html != m_strShown && HtEngine.Device != null)
        {
            m_strShown = html;
            Draw(HtEngine.Device);
        }
    }

    /// <summary>
    /// Child "HtmlText" gets the whole text; &lt;br&gt; and &lt;/p&gt; break the line. Each
    /// &lt;a&gt; becomes a child named by its id (else its href) that shows the link text. The
    /// links of the previous html are removed.
    /// </summary>
    private void Draw(NGUIDevice device)
    {
        List<GameObject> oldLinks = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.GetComponent<NGUILink>() != null)
            {
                oldLinks.Add(child.gameObject);
            }
        }
        foreach (GameObject oldLink in oldLinks)
        {
            oldLink.SetActive(false);
            Destroy(oldLink);
        }

        StringBuilder text = new StringBuilder();
        StringBuilder linkText = null;
        string linkName = null;
        Reader reader = new Reader(html);
        while (reader.Read())
        {
            if (!reader.IsTag)
            {
                text.Append(reader.Text);
                if (linkText != null)
                {
                    linkText.Append(reader.Text);
                }
            }
            else if (reader.TagName == "br" || (reader.TagName == "p" && reader.IsClosing))
            {
                text.Append('\n');
            }
            else if (reader.TagName == "a" && !reader.IsClosing)
            {
                string id;
                if (!reader.Attributes.TryGetValue("id", out id))
                {
                    reader.Attributes.TryGetValue("href", out id);
                }
                linkName = id ?? string.Empty;
                linkText = new StringBuilder();
            }
            else if (reader.TagName == "a" && linkText != null)
            {
                device.DrawLink(transform, linkName, linkText.ToString());
                linkText = null;
            }
        }
        device.DrawText(transform, "HtmlText", text.ToString().TrimEnd('\n'));
    }
}
