/*
 * Event payload identifying a GUI widget both by object and by name.
 */
using UnityEngine;

public class tagGuiInitEvent : tagBaseEvent
{
    public GameObject objWidget;
    public string strWidgetName;
}
