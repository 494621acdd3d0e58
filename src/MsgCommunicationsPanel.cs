/*
 * Shows a waiting indicator while callers wait for replies, and runs their ReceiveFun callbacks
 * from Update. AddReceiveFun registers a callback, and the GLOBAL_EVENT_REC_MSG handler stores the
 * matching reply in that entry. The indicator stays shrunk until 1.5 s after the latest
 * registration. The panel releases itself when nothing is pending or 15 s have passed since that
 * registration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One pending callback; bRec becomes true, with connect and message filled in, when its reply
/// arrives.
/// </summary>
public class tagMsgCommunicationsPanelData
{
    public ReceiveFun fun = null;
    public Connect connect = null;
    public ErlKVMessage message = null;
    public float fRecTime = 0.0f;
    public bool bRec = false;
}

public class MsgCommunicationsPanel : MonoBehaviour
{
    /// <summary>
    /// Cleared by Release, so the next GetSingel call creates the panel again.
    /// </summary>
    static MsgCommunicationsPanel g_Instance = null;



    List<tagMsgCommunicationsPanelData> m_listReceiveFun = null;
    /// <summary>
    /// Real time of the latest registration; it drives both the 1.5 s show delay and the 15 s
    /// release.
    /// </summary>
    float m_fLastAddTime = 0.0f;
    //本体是一个小转圈滚动
    void Awake()
    {
        if (m_listReceiveFun == null)
        {
            m_listReceiveFun = new List<tagMsgCommunicationsPanelData>();
        }
		// Starts at 0.001 scale; UpdateData restores full scale once the delay has passed.
		this.gameObject.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_REC_MSG, OnRecMsgEvent);
    }

    void Start()
    {
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }

    IEnumerator Initialization()
    {
        yield return null;
    }

    void Update()
    {
        UpdateData();
    }

    /// <summary>
    /// g_Instance stays null when CreatePanelObj returns null.
    /// </summary>
    public static MsgCommunicationsPanel GetSingel()
    {
        if (g_Instance == null)
        {
            // 确保使用的工程中存在该面板！
            GameObject objPanel = GuiMgr.GetSingel().CreatePanelObj("MsgCommunicationsAnchor");
            if (null != objPanel)
            {
                objPanel.SetActive(true);
                g_Instance = GuiMgr.GetComponentOnParent<MsgCommunicationsPanel>(objPanel, "MsgCommunicationsPanel");
                g_Instance.gameObject.SetActive(true);
            }
        }

        return g_Instance;
    }

    /// <summary>
    /// Register in the same frame as GetSingel, because an empty list at the next Update releases
    /// the panel. After Release the list is null and registrations are ignored.
    /// </summary>
    public void AddReceiveFun(ReceiveFun fun)
    {
        if (fun != null && m_listReceiveFun != null)
        {
            tagMsgCommunicationsPanelData newData = new tagMsgCommunicationsPanelData();
            newData.fun = fun;
            m_listReceiveFun.Add(newData);
            this.m_fLastAddTime = Time.realtimeSinceStartup;
        }
    }

    public void DelReceiveFun(ReceiveFun fun)
    {
        if (fun != null && m_listReceiveFun != null && m_listReceiveFun.Count > 0)
        {
            // Returns right after the removal, so the foreach does not continue over the changed
            // list; only the first match is removed.
            foreach (tagMsgCommunicationsPanelData data in m_listReceiveFun)
            {
                if (data.fun == fun)
                {
                    m_listReceiveFun.Remove(data);
                    return;
                }
            }
        }
    }

    void UpdateData()
    {
        if (m_listReceiveFun == null)
        {
            return;
        }
        float fTime = Time.realtimeSinceStartup;
        int nCount = m_listReceiveFun.Count;
            
        if (fTime - this.m_fLastAddTime >= 1.5f && this.gameObject.transform.localScale != new Vector3(1.0f, 1.0f, 1.0f))
        {
            this.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        // For example, a registration at 10.0 s shows the indicator from 11.5 s. If replies are
        // still pending, everything is released at 25.0 s, dropping callbacks that never received
        // one.
        if ((fTime - m_fLastAddTime >= 15.0f) || nCount == 0)
        {
            Release();
        }
        else if (nCount > 0 && m_listReceiveFun != null)
        {
            // Invokes only the first received entry and then returns, so several arrived replies
            // are handled one per frame in list order.
            for (int i = 0; i != nCount; ++i)
            {
                tagMsgCommunicationsPanelData data = m_listReceiveFun[i];
                if (data!=null&&data.bRec)
                {
                    data.fun(data.connect, data.message);
                    m_listReceiveFun.Remove(m_listReceiveFun[i]);
				return;
			}		
                
            }
        }
    }

    public void Release()
    {
        if (g_Instance != null)
        {
            g_Instance = null;

		Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_REC_MSG, OnRecMsgEvent);
		GuiMgr.GetSingel().ShowPanelObj("MsgCommunicationsAnchor",false,true);
	
		if (m_listReceiveFun != null && m_listReceiveFun.Count > 0)
		{
			m_listReceiveFun.Clear();
		}
		m_listReceiveFun = null;
	}
	}

	public void OnDestroy()
	{
		
	}

	void OnRecMsgEvent(tagBaseEvent baseEvent)
	{
		tagGlobalRecMsgEvent eventRecMsg = baseEvent as tagGlobalRecMsgEvent;
		if (eventRecMsg != null&&eventRecMsg.fun!=null)
		{
			// Takes the first entry with the same delegate that has not yet received, so repeated
			// registrations of one function get replies in registration order.
			tagMsgCommunicationsPanelData tempData = m_listReceiveFun.Find(temp=>
			{
				return (temp.fun == eventRecMsg.fun)&&(!temp.bRec);
			});
			if (tempData!=null)
			{
				tempData.bRec = true;
				tempData.connect = eventRecMsg.connect;
				tempData.message = eventRecMsg.message;
				tempData.fRecTime = Time.realtimeSinceStartup;		
			}		
		}
	}
}
