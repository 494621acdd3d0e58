// Stands in for the iTween Unity plug-in: iTween.MoveTo(GameObject, Hashtable) with the keys
// AdvancedPanel.cs passes ("position", "speed", "oncomplete", "oncompletetarget"). The tween is a
// component added to the object and moves it in world space, one step each frame.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 m_vFrom;
    private Vector3 m_vTo;
    private float m_fDuration;
    private float m_fElapsed;
    private string m_strOnComplete;
    private GameObject m_objOnCompleteTarget;

    /// <summary>
    /// Moves target to args["position"] at args["speed"] units a second; when it arrives,
    /// args["oncomplete"] is sent to args["oncompletetarget"] (the moved object by default).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_vFrom = target.transform.position;
        tween.m_vTo = (Vector3)args["position"];
        tween.m_fDuration = Vector3.Distance(tween.m_vFrom, tween.m_vTo) / (float)args["speed"];
        tween.m_strOnComplete = args["oncomplete"] as string;
        tween.m_objOnCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
    }

    void Update()
    {
        m_fElapsed += Time.deltaTime;
        if (m_fElapsed < m_fDuration)
        {
            transform.position = Vector3.Lerp(m_vFrom, m_vTo, m_fElapsed / m_fDuration);
            return;
        }
        transform.position = m_vTo;
        enabled = false;
        Destroy(this);
        if (m_strOnComplete != null && m_objOnCompleteTarget != null)
        {
            m_objOnCompleteTarget.SendMessage(m_strOnComplete);
        }
    }
}
