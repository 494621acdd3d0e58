/*
 * A Unity component base holding one boolean flag, default false, and two empty virtual hooks for
 * subclasses to override.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour {
    public bool itfReConnitonOnSelf
    {
        get { return m_bReConnitonOnSelf; }
        set { m_bReConnitonOnSelf = value; }
    }
    private bool m_bReConnitonOnSelf = false;

    /// <summary>
    /// Empty here, so calling it on a panel that doesn't override it has no effect.
    /// </summary>
    public virtual void OnReConnection()
    {

    }

    public virtual void OpenTitel(int nTitelIndex)
    {
    }
}
