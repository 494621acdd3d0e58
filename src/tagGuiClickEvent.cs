/*
 * Event payload identifying a GUI widget both by object and by name.
 */
using UnityEngine;

public class tagGuiClickEvent : tagBaseEvent
{
    public GameObject objWidget;
    public string strWidgetName;
}
