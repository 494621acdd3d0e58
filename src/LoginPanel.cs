/*
 * Drives the login screen in one of two modes. The phone mode is used on Android or iPhone when
 * the SDK manager reports the SDK enabled, and the editor mode covers everything else. Awake
 * shrinks the panel and subscribes OnConnectSrv to the login-server success event, and OnDestroy
 * removes that subscription. Button handlers either pick a server (by list index in editor mode,
 * by sid in phone mode) or call MsgManager.LoginServer. OnConnectSrv then sends the login message,
 * and OnRecLoginMsg reacts to the reply atom by switching scene, requesting the main player or
 * showing a message. The selected server lives in MsgManager; the phone-mode server id is kept in
 * str_curServId and the last chosen sid in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginPanel : MonoBehaviour
{
    /// <summary>
    /// Static, so every handler and callback writes status text to the same label; OnDestroy clears
    /// it so the next panel's Awake looks it up again.
    /// </summary>
    public static UILabel m_labelInfo = null;

    GameObject m_objSrvListPanel;

    // 编辑器登陆的对象
    private GameObject m_objEditerLogin;
	// 手机登陆的对象
    private GameObject m_objPhoneLogin;
    //手机登陆的服务器信息
    private string str_curServId = string.Empty;
	
	/// <summary>
	/// Assigned only in OnPLOkBtnClick, where it is found by name and disabled.
	/// </summary>
	public UIButtonMessage UIbtnMsg;

	void Awake ()
	{
		if (m_labelInfo == null)
		{
			m_labelInfo = GuiMgr.GetComponentOnParent<UILabel>(this.gameObject, "InfoLabel");
		}
		
		// Must stay paired with the UnSubscribeEvent in OnDestroy, or a destroyed panel would keep
		// receiving the success event.
		Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_LOGINSRV_SUCCESS, OnConnectSrv);
        //开始动画
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}

    // Use this for initialization
    void Start()
    {
        // Every early return here also skips the coroutine at the end of Start, so the panel keeps
        // the 0.1 scale set in Awake.
        if (MsgManager.GetSingel().m_selectedSrv == null)
        {
            NGUIDebug.Log("服务器列表刷新失败！");
            return;
        }
		//登录面板子物体的输入框
		m_objEditerLogin = GuiMgr.GetSingel().GetPanelObj(gameObject, "EditerLogin");
        if (m_objEditerLogin == null)
        {
            return;
        }
		//登录面板子物体的登录选择框
		m_objPhoneLogin = GuiMgr.GetSingel().GetPanelObj(gameObject, "PhoneLogin");
        if (m_objPhoneLogin == null)
        {
            return;
        }
		//是否手机平台且启动了SDK
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            && AndroidSDKManager.GetSingel().isEnabledSdk)
        {
            //显示手机登陆
            m_objEditerLogin.SetActive(false);
            // Phone mode starts on Login1 (account view) with Login2 (server list) hidden;
            // OnPLSrvBtnClick and OnPLSrvListBtnClick swap the two.
            m_objPhoneLogin.SetActive(true);
            //账号登陆面板
            GameObject objLogin1 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login1");
            if (objLogin1 != null)
            {
                objLogin1.SetActive(true);
            }
			//服务器选择面板
            GameObject objLogin2 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login2");
            if (objLogin2 != null)
            {
                objLogin2.SetActive(false);
            }
			//服务器列表子物体
            InitPLSvrListPanel();
			//更新服务器名称
            UpdateLabelPLSrvName();
            //更新最近登陆
            UpdateLastLoginBtn();
			
			AndroidSDKManager.GetSingel().showWebPage("http://game-news.example/news/index.php");
        }
        else
        {
            // Editor mode shows the account and server id inputs plus the register and start
            // buttons.
            m_objEditerLogin.SetActive(true);
            m_objPhoneLogin.SetActive(false);
			
			UIInput input = GuiMgr.GetComponentOnParent<UIInput>(this.gameObject, "SrvIdInput");
			if(input != null)
			{
				input.gameObject.SetActive(true);
			}
			
			GameObject objBtnRegist = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "RegistButton");
			if(objBtnRegist != null)
			{
				objBtnRegist.SetActive(true);
			}
			
			GameObject objBtnStart = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "StartButton");
			if(objBtnStart != null)
			{
				objBtnStart.SetActive(true);
			}
			
			GameObject objInput = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "AccountInput");
			if(objInput != null)
			{
				objInput.SetActive(true);
			}
			
            //自己的服务器
            if (m_objSrvListPanel == null)
            {
                // Looked up once and kept hidden until OnSrvtBtnClick toggles it.
                m_objSrvListPanel = GuiMgr.GetSingel().GetPanelObj(gameObject, "SrvListPanel");
                m_objSrvListPanel.SetActive(false);
            }
            InitELSvrListPanel();
        }

        //开启声音
        AudioManager.GetSingel().PlaySound("BGM1", true);
		
		// Started on GameMainObj's MonoBehaviour, so the coroutine belongs to that object rather
		// than to this panel.
		GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
	
	IEnumerator Initialization()
	{
		// Waits one frame before restoring full scale, so the panel first appears at 0.1 scale.
		yield return null;
		
		transform.localScale = Vector3.one;
	}

    //编辑器登陆初始化服务器列表面板子物体选项
    void InitELSvrListPanel()
    {
        // Builds one cloned button per server entry inside the scroll view, and only when both the
        // list and the panel exist.
        if (MsgManager.GetSingel().itfServerList != null && m_objSrvListPanel != null)
        {
			//滚动面板
            UIScorllViewEx uiScorllViewPanel = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objSrvListPanel, "ScorllViewPanel");
            if (uiScorllViewPanel != null)
            {
				//实例化子物体
                GameObject objBtnTemp = GuiMgr.GetSingel().GetPanelObj(m_objSrvListPanel, "ButtonSrvTemp");
                if (objBtnTemp != null)
                {
                    int nIndex = 0;
					
                    foreach (tagSrvList data in MsgManager.GetSingel().itfServerList)
                    {
                        GameObject objTempItem = Instantiate(objBtnTemp) as GameObject;
                        if (objTempItem != null)
                        {
                            objTempItem.SetActive(true);
                            uiScorllViewPanel.AddItem(objTempItem);
						   //更新子物体
                            UpdateELSrvListBtn(data, objTempItem, nIndex);
                        }
                        // Incremented even when cloning fails, so the label index always equals
                        // the entry's position in itfServerList, which SelectSrv later receives.
                        ++nIndex;
                    }
                }
				//刷新滚动面板
                uiScorllViewPanel.LayOut();
            }
        }
    }

    //登陆按钮
    void OnStartBtnClick()
    {
		UIInput input = GuiMgr.GetComponentOnParent<UIInput>(this.gameObject, "AccountInput");
		// An empty account is rejected only when the input is found; without the input the login
		// proceeds.
		if ((input != null) && (string.IsNullOrEmpty (input.text)))
		{
			UIMessageBox.GetSingel ().Show ("@{646}@",true);
			return;
		};
		
        if (m_labelInfo != null)
        {
            m_labelInfo.text = "Login Srv...";
            m_labelInfo.gameObject.SetActive(true);
        }
        // This flag is the only difference from OnOtherStartBtnClick, which sets it to true.
        MsgManager.GetSingel().b_otherLongin = false;
        // The result arrives through OnConnectSrv, which Awake subscribed to
        // GLOBAL_EVENT_LOGINSRV_SUCCESS.
        MsgManager.GetSingel().LoginServer();
    }

    //其他登陆
    void OnOtherStartBtnClick(GameObject btn0)
    {
        UIInput input = GuiMgr.GetComponentOnParent<UIInput>(this.gameObject, "AccountInput");

        if ((input != null) && (string.IsNullOrEmpty(input.text)))
        {

            UIMessageBox.GetSingel().Show("@{646}@", true);
            return;
        };

        if (m_labelInfo != null)
        {
            m_labelInfo.text = "Login Srv...";
            m_labelInfo.gameObject.SetActive(true);
        }
        MsgManager.GetSingel().b_otherLongin = true;
        MsgManager.GetSingel().LoginServer();

    }

    //编辑器登陆刷新服务器列表的物体
    void UpdateELSrvListBtn(tagSrvList data, GameObject objBtn, int nIndex)
    {
        if (data != null && objBtn != null)
        {
            UILabel uiLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelIndex");
            if (uiLabel != null)
            {
                // This text is read back and parsed by OnSrvListBtnClick to select the server.
                uiLabel.text = nIndex.ToString();
            }
            UILabel uiLabelIp = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelIp");
            if (uiLabelIp != null)
            {
                // Displays the entry as host, spaced colon and port, e.g. port 8000 appears as " :
                // 8000" after the host.
                uiLabelIp.text = data.strIp + " : " + data.nPort.ToString();
            }
        }
    }

    //编辑器登陆 点击服务器列表
    void OnSrvtBtnClick()
    {
        if (m_objSrvListPanel != null)
        {
            m_objSrvListPanel.SetActive(!m_objSrvListPanel.activeSelf);
        }
    }
	
	//编辑器登陆 点击按下的服务器
    void OnSrvListBtnClick(GameObject objBtn)
    {
        UILabel uiLabel = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelIndex");
        if (uiLabel != null)
        {
            // int.Parse throws if the label does not hold a number; for the third cloned button
            // the text "2" selects entry 2.
            int nIndex = int.Parse(uiLabel.text);
            MsgManager.GetSingel().SelectSrv(nIndex);

            // Reuses the toggle to close the list, which is open whenever one of its buttons is
            // clicked.
            OnSrvtBtnClick();
        }
    }

    //初始化手机登陆按钮
    void InitPLSvrListPanel()
    {
        // Same construction as the editor list, but buttons are labeled by sid and name instead of
        // index and address.
        if (MsgManager.GetSingel().itfServerList != null && m_objPhoneLogin != null)
        {
			//滚动面板
            UIScorllViewEx uiScorllViewPanel = GuiMgr.GetComponentOnParent<UIScorllViewEx>(m_objPhoneLogin, "PLSrvListScorlViewPanel");
            if (uiScorllViewPanel != null)
            {
				//实例化子物体
                GameObject objBtnTemp = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "ButtonPLSrvListTemp");
                if (objBtnTemp != null)
                {
                    int nIndex = 0;
					
                    foreach (tagSrvList data in MsgManager.GetSingel().itfServerList)
                    {
                        GameObject objTempItem = Instantiate(objBtnTemp) as GameObject;
                        if (objTempItem != null)
                        {
                            objTempItem.SetActive(true);
                            uiScorllViewPanel.AddItem(objTempItem);
						   //更新子物体
                            UpdatePLSrvListBtn(data, objTempItem, nIndex);
                        }
                        ++nIndex;
                    }
                }
				//刷新滚动面板
                uiScorllViewPanel.LayOut();
            }
        }
    }

    //手机登陆刷新服务器列表的物体
    void UpdatePLSrvListBtn(tagSrvList data, GameObject objBtn, int nIndex)
    {
        if (data != null && objBtn != null)
        {
            // LabelSrvId carries the sid that OnPLSrvListBtnClick looks up, so it must match the
            // entry exactly.
            UILabel uiLabelSrvId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSrvId");
            if (uiLabelSrvId != null)
            {
                uiLabelSrvId.text = data.sid;
            }
            UILabel uiLabelName = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelName");
            if (uiLabelName != null)
            {
                uiLabelName.text =  data.name;
            }
        }
    }

    //更新标题的服务器名
    void UpdateLabelPLSrvName()
    {
        if (MsgManager.GetSingel().m_selectedSrv != null && m_objPhoneLogin != null)
        {
            UILabel uiLabelPLSrvName = GuiMgr.GetComponentOnParent<UILabel>(m_objPhoneLogin, "LabelPLSrvName");
            if (uiLabelPLSrvName != null)
            {
                uiLabelPLSrvName.text = MsgManager.GetSingel().m_selectedSrv.name;
            }
        }
    }
	
	//点击服务器
    void OnPLSrvBtnClick()
    {
        if (m_objPhoneLogin != null)
        {
            // Hides the account view and shows the server list.
            GameObject objLogin1 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login1");
            if (objLogin1 != null)
            {
                objLogin1.SetActive(false);
            }
            GameObject objLogin2 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login2");
            if (objLogin2 != null)
            {
                objLogin2.SetActive(true);
            }
        }
    }

    //点击服务器列表
    void OnPLSrvListBtnClick(GameObject objBtn)
    {
        UILabel uiLabelLabelSrvId = GuiMgr.GetComponentOnParent<UILabel>(objBtn, "LabelSrvId");
        if (uiLabelLabelSrvId != null && MsgManager.GetSingel().itfServerList != null)
        {
            // Takes the first entry whose sid compares equal to the label text (CompareTo is
            // culture-sensitive); when none matches, the selection is left as it was.
            tagSrvList data = MsgManager.GetSingel().itfServerList.Find(child => child.sid.CompareTo(uiLabelLabelSrvId.text) == 0);
            if (data != null)
            {
                MsgManager.GetSingel().m_selectedSrv = data;
                str_curServId = uiLabelLabelSrvId.text;
                // Stored so UpdateLastLoginBtn can show this server on the next visit.
                PlayerPrefs.SetString("SDKLastLoginID", data.sid);
            }
        }
        // Returns to the account view even when no server matched.
        GameObject objLogin1 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login1");
        if (objLogin1 != null)
        {
            objLogin1.SetActive(true);
        }
        GameObject objLogin2 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login2");
        if (objLogin2 != null)
        {
            objLogin2.SetActive(false);
        }
        UpdateLabelPLSrvName();
    }
	
	//按钮
    void OnPLOkBtnClick()
    {
        // With a server id, login goes through the SDK; the button's message component is then
        // disabled so it stops forwarding further clicks.
        if (!string.IsNullOrEmpty(str_curServId))
        {
            AndroidSDKManager.GetSingel().Login(str_curServId);

            UIbtnMsg = GuiMgr.GetComponentOnParent<UIButtonMessage>(this.gameObject, "ButtonPLOk");
            if(UIbtnMsg != null)
            {
                UIbtnMsg.enabled = false;
            }

        }
        else
        {
            // Without a server id, a direct server login is attempted only if MsgManager already
            // holds a current login.
            if (MsgManager.GetSingel().itfCurLogin != null)
            {
                if (m_labelInfo != null)
                {
                    m_labelInfo.text = "Login Srv...";
                    m_labelInfo.gameObject.SetActive(true);
                }
                MsgManager.GetSingel().LoginServer();
            }
            else
            {
                UIMessageBox.GetSingel().Show("@{643}@", true);
            }
        }
    }

    //切换账号登陆
    void OnPLBcakLoginBtnClick()
    {
        GameObject objLogin1 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login1");
        if (objLogin1 != null)
        {
            objLogin1.SetActive(true);
        }
        GameObject objLogin2 = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "Login2");
        if (objLogin2 != null)
        {
            objLogin2.SetActive(false);
        }
    }

    //更新最近登陆
    void UpdateLastLoginBtn()
    {
        if (m_objPhoneLogin != null && MsgManager.GetSingel().itfServerList != null)
        {
            GameObject objBtnLastLogin = GuiMgr.GetSingel().GetPanelObj(m_objPhoneLogin, "ButtonPLSrvLastLogin");
            if (objBtnLastLogin != null)
            {
                // "-1" is the default for a key that was never saved, and it skips the lookup.
                string strLastId = PlayerPrefs.GetString("SDKLastLoginID", "-1");
                if (strLastId.CompareTo("-1") != 0)
                {
                    tagSrvList data = MsgManager.GetSingel().itfServerList.Find(child => child.sid.CompareTo(strLastId) == 0);
                    if (data != null)
                    {
                        UpdatePLSrvListBtn(data, objBtnLastLogin, 0);
                        // Seeds str_curServId so that pressing OK works without opening the server
                        // list.
                        str_curServId = data.sid.ToString();
                        return;
                    }
                }

                // Falls back to the first server when the saved sid is missing or unknown; with an
                // empty list the button and str_curServId are left unchanged.
                if (MsgManager.GetSingel().itfServerList.Count > 0)
                {
                    UpdatePLSrvListBtn(MsgManager.GetSingel().itfServerList[0], objBtnLastLogin, 0);
                    str_curServId = MsgManager.GetSingel().itfServerList[0].sid.ToString();
                }
            }
        }
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
		// Clears the shared static label so callbacks after destruction do not touch a destroyed
		// label.
		m_labelInfo = null;
		
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_LOGINSRV_SUCCESS, OnConnectSrv);
    }

    //连接服务器成功
    public void OnConnectSrv(tagBaseEvent baseEvent)
    {
        if (m_labelInfo != null)
        {
            m_labelInfo.text = "Send Login Msg...";
        }

        // The platform and SDK test mirrors Start, so the message format always matches the mode
        // the panel was built in.
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            && AndroidSDKManager.GetSingel().isEnabledSdk)
        {
            if (MsgManager.GetSingel().itfCurLogin != null)
            {
                // Passes the current login's ip, port and loginurl, and does nothing when
                // itfCurLogin is null.
                MsgManager.GetSingel().SendLoginMsg(MsgManager.GetSingel().itfCurLogin.ip,
                                                    MsgManager.GetSingel().itfCurLogin.port,
                                                    MsgManager.GetSingel().itfCurLogin.loginurl,
                                                    OnRecLoginMsg);
            }
        }
        else
        {
            UIInput input = GuiMgr.GetComponentOnParent<UIInput>(this.gameObject, "AccountInput");
            if (input != null)
            {
                // Editor mode passes the account text as both of the first two arguments and an
                // empty third argument.
                MsgManager.GetSingel().SendLoginMsg(input.text, input.text, string.Empty, OnRecLoginMsg);
            }
        }
    }

    //登陆消息回包
    void OnRecLoginMsg(Connect c, object obj)
    {
        // Written before the reply is checked, so it also appears when the reply turns out to be
        // an error.
        if (m_labelInfo != null)
        {
            m_labelInfo.text = "Login Success...";
        }

        // The reply must be an ErlKVMessage whose "msg" key holds an ErlAtom; each other shape is
        // reported in a message box.
        ErlKVMessage kvMsg = obj as ErlKVMessage;
        if (kvMsg != null)
        {
            ErlAtom uatom = kvMsg.getValue("msg") as ErlAtom;
            if (uatom != null)
            {
                string strCmd = uatom.Value;
                // Both LOGIN_CREATE_USER_OK and LOGIN_NO_ROLE lead to the create-role scene; the
                // two account errors only log.
                if (strCmd == S2CMsgCMD.LOGIN_CREATE_USER_OK)
                {
                    //转到创建角色界面
                    ScenceManager.GetSingel().Type = eScenceType.E_SCENCE_T_CREATEROLE;
                    return;
                }
                else if (strCmd == S2CMsgCMD.LOGIN_NO_USER)             //该账号不存在
                {
                    NGUIDebug.Log("需要创建帐号!");
                }
                else if (strCmd == S2CMsgCMD.LOGIN_PASSWORD_ERROR)      //用户密码不正确
                {
                    NGUIDebug.Log("用户密码错误!");
                }
                else if (strCmd == S2CMsgCMD.LOGIN_NO_ROLE)             //用户无此服人物
                {
                    //转到创建人物
                    ScenceManager.GetSingel().Type = eScenceType.E_SCENCE_T_CREATEROLE;
                }
                else if (strCmd == S2CMsgCMD.LOGIN_LOGIN_OK)                //通过服务器登陆账号请求验证
                {
                    // LOGIN_LOGIN_OK and LOGIN_RELOGIN_OK both continue by requesting the main
                    // player's initial data.
                    EntityManager.GetSingel().SendInitMianPlayerMsg();
                }
                else if (strCmd == S2CMsgCMD.LOGIN_RELOGIN_OK)              //自动重连接
                {
                    EntityManager.GetSingel().SendInitMianPlayerMsg();
                }
                else
                {
                    // An unrecognized command is shown to the user as its raw atom text.
                    UIMessageBox.GetSingel().Show(strCmd, true);
                }
            }
            else
            {
                UIMessageBox.GetSingel().Show("strCmd is null", true);
            }
        }
        else
        {
            UIMessageBox.GetSingel().Show("msg is null!", true);
        }
    }
}
