/*
 * Shows a reconnection message panel, created on demand as one shared instance. GetSingel builds
 * the ReConnitonAnchor object and keeps its panel component, and Release destroys the parent
 * object and clears the instance. Awake shrinks the panel to near zero. One frame later,
 * Initialization caches the label and OK button, restores full scale and draws the state. Setting
 * itfReConntion redraws the panel: while reconnecting, the label shows string 620 and the OK
 * button is hidden; otherwise it shows string 635 with the button visible.
 */
using UnityEngine;
using System.Collections;

public class ReConnitonPanel : MonoBehaviour 
{	
    static ReConnitonPanel g_Instance = null;
	
	bool m_bReConntion;
	UILabel m_uiLabelInfo;
	GameObject m_objBtnOk;
	
	public bool itfReConntion
	{ 
		get{ return this.m_bReConntion; }
		set
		{ 
			this.m_bReConntion = value;
			this.UpdatePanel();
		}
	}
	
	static public bool IsExits()
	{
		return g_Instance != null;
	}
	
	void Awake()
	{
		gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);  //初始化缩小
	}
 
	void Start () 
	{
		// The coroutine runs on GameMainObj, and its this != null check covers the panel being
		// destroyed during the frame it waits.
		GameMainObj.GetSingel().StartCoroutine(Initialization());
	}
	
	IEnumerator Initialization()
	{
		yield return null;
	
		if(this != null)
		{
			if(this.m_objBtnOk == null)
			{
			 	this.m_objBtnOk = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "ButtonOK");
			}
			
			if(this.m_uiLabelInfo == null)
			{
				this.m_uiLabelInfo = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "LabelInfo");
			}
			
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);  //初始化放大
			this.UpdatePanel();
		}
		
		yield break;
	}
	
	void UpdatePanel()
	{
		if(this.m_uiLabelInfo != null)
		{
			this.m_uiLabelInfo.text = this.m_bReConntion?DataManager.GetLanguage(620):DataManager.GetLanguage(635);
			
			TweenAlpha alpha = TweenAlpha.Begin(m_uiLabelInfo.gameObject, 0.3f, 1);
			if(null != alpha)
				alpha.from = 0.1f;
		}
		
		if(this.m_objBtnOk != null)
		{
			this.m_objBtnOk.SetActive(!m_bReConntion);
		}
	}
	
	void Update () 
	{
	}
	
	public static ReConnitonPanel GetSingel()
    {
        if (g_Instance == null)
        {
            GameObject panelObj = GuiMgr.GetSingel().CreatePanelObj("ReConnitonAnchor");
            if (panelObj != null)
            {
                panelObj.SetActive(true);

                g_Instance = GuiMgr.GetComponentOnParent<ReConnitonPanel>(panelObj, "ReConnitonPanel");
                g_Instance.gameObject.SetActive(true);
            }
        }

        return g_Instance;
    }
	
	
	public static void Release()
	{
		if(g_Instance != null)
		{
			DestroyObject(g_Instance.transform.parent.gameObject);
			g_Instance = null;
		}
	}

    /// <summary>
    /// Acts only when not reconnecting: it sets the state, which hides the button, and then calls
    /// LoginServer.
    /// </summary>
    public void OnBtnOkClick()
	{
        if (!m_bReConntion)
        {
            this.itfReConntion = true;
            if (this.m_uiLabelInfo != null)
            {
                this.m_uiLabelInfo.text = DataManager.GetLanguage(620);
            }

            MsgManager.GetSingel().LoginServer();
        }
	}

    public void OnDestroy()
    {
    }
}
