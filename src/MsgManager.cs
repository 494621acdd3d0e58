/*
 * Keeps the client's connection state in a lazily created singleton. On creation it reads a server
 * list from the "ip" text resource, routes the network layer's default receive handler into an
 * EventServer, and registers itself on a 0.1 s timer that polls for a dropped socket. Incoming
 * ErlKVMessage objects are re-fired as events keyed by their Cmd. Outgoing messages go through
 * SendMsg only while a server is selected and the connection is active. LoginServer opens the
 * connection, and LoginServerCallBack treats the first callback as a login and later ones as
 * reconnects, resending the stored credentials.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// GST_NONE is 0 and MAX is 1.
/// </summary>
public enum GlobalSystemType : byte
{
    GST_NONE = 0,
    MAX,
}

public class MsgManager : ITimer
{
   
    /// <summary>
    /// Created once in GetSingel before InitNet runs, because both ReceiveMsg and the timeout
    /// subscription fire through it.
    /// </summary>
    private EventServer m_EventSrv = null;
	
    public tagSrvList m_selectedSrv = null;
	
    /// <summary>
    /// Set on the first connect callback and cleared by Destory or Dispose; it decides whether a
    /// callback is a first login or a reconnect, and gates IsNetDropped.
    /// </summary>
    private bool m_bLogined         = false;
	
	/// <summary>
	/// Static and shared. LoginServer sets it, while IsNetDropped and Dispose set it back to null.
	/// </summary>
	public static ErlConnect g_erlNet  =  null;
	
	//服务器列表
	private List<tagSrvList> m_listSrv  = null;
    public List<tagSrvList> itfServerList
    {
        get
        {
            return m_listSrv;
        }
        set
        {
            m_listSrv = value;
        }
    }

    //登录信息 个人信息
    private tagLoginInfo m_loginInfo = null;
    public tagLoginInfo itfCurLogin
    {
        get
        {
            return m_loginInfo;
        }
        set
        {
            m_loginInfo = value;
        }
    }

    //帐号 密码
    private string m_strAcct   = null;
    /// <summary>
    /// Stored by SendLoginMsg so LoginServerCallBack can resend the same login after a reconnect.
    /// </summary>
    private string m_strPassword = null;
    private string m_strUrl = null;

    /// <summary>
    /// Read by SendLoginMsg to switch the command from LOGIN to LOGIN_OTHER.
    /// </summary>
    public bool b_otherLongin;
	
    private static MsgManager m_Mgr = null;
	
    /// <summary>
    /// Initialization order matters: the event server and server list are created first, then
    /// GetIpFile fills the list, then InitNet subscribes on the event server.
    /// </summary>
    public static MsgManager GetSingel()
    {
        if ( m_Mgr == null )
        {
            m_Mgr = new MsgManager();

            if ( m_Mgr.m_EventSrv == null )
            {
                m_Mgr.m_EventSrv = new EventServer();
            }

            if ( m_Mgr.m_listSrv == null )
            {
                m_Mgr.m_listSrv = new List<tagSrvList>();
            }

            //获取ip  然后init
            m_Mgr.GetIpFile();
            m_Mgr.InitNet();
        }
        return m_Mgr;
    }

    public List<tagSrvList> GetServerList()
    {
        return m_listSrv;
    }

    public EventServer eventSrv
    {
        get
        {
            return m_EventSrv;
        }
    }
	
	public void InitNet()
	{
		GameObject obj = GameObject.Find( "GameMainObj" );
		
		// Connection setup is skipped when GameMainObj is missing or already has an
		// ErlConnectFactory component.
		if( obj != null && obj.GetComponent< ErlConnectFactory >() == null )
		{
			ConnectManager.manager().init( obj );
		}

        DataAccess.getInstance().defaultHandle = ReceiveMsg;

        m_EventSrv.SubscribeEvent("r_timeOut", OnSendMsgTimeOut);

        // Passes 0.1f to the timer manager, which drives OnTimer's dead-pool update and drop
        // check.
        TimerMgr.GetSingel().SubscribeTimer( this ,0.1f);
	}
	
	public override void OnTimer( float fdeltaTime )
	{
        if (m_EventSrv != null)
        {
            m_EventSrv.UpdateDeadPool();
        }

        IsNetDropped();
 	}
	
	public void Destory()
	{
		TimerMgr.GetSingel().UnSubscribeTimer( this );
		
		if ( m_EventSrv != null )
		{
			m_EventSrv.UnSubscribeEventAll();                
		}
		
		// Connections are closed only if a login callback has happened.
		if( m_bLogined == true )
        {                	
			ConnectManager.manager().closeAllConnects();

            m_bLogined = false;
        }
	}
	
	private void OnSendMsgTimeOut( tagBaseEvent baseEvent )
	{
        // Only logs: the handler stored under "receiveFun" in the timed-out message is printed as
        // target and method, and nothing is resent.
        tagMsgEvent msgEvent = baseEvent as tagMsgEvent;
        if( msgEvent != null )
        {
            ReceiveFun handle = msgEvent.msg.getValue("receiveFun") as ReceiveFun;
            if ( handle != null )
            {
                NGUIDebug.Log("发送消息超时 " + handle.Target.ToString() + "::" + handle.Method.ToString());
            }
		}	
	}

    public void LoginServer()
    {
        // 先清除错误提示
        if (LoginPanel.m_labelInfo != null)
        {
            LoginPanel.m_labelInfo.text = string.Empty;
        }
        if (m_selectedSrv != null)
        {
            if (g_erlNet != null)
            {
                g_erlNet = null;
            }

            //连接服务器
            ConnectManager.manager().closeAllConnects();
            // All earlier connections are closed before the new one is requested, and
            // LoginServerCallBack is passed as its connect callback.
            g_erlNet = ConnectManager.manager().getInstance(m_selectedSrv.strIp, m_selectedSrv.nPort, LoginServerCallBack) as ErlConnect;

            //確認是否連上伺服器
            if (g_erlNet.socket != null && g_erlNet.socket.Connected)
            {
            }
            else
            {
                // If no login has happened yet, a failure shows @{619}@ and re-enables the login
                // button. During a reconnect, it only resets the reconnect panel's flag.
                if (!m_bLogined)
                {
                    UIMessageBox.GetSingel().Show("@{619}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);

                    LoginPanel loginPanel = GuiMgr.GetComponentOnRoot<LoginPanel>("LoginPanel");
                    if ( loginPanel != null && loginPanel.UIbtnMsg != null)
                        loginPanel.UIbtnMsg.enabled = true; //重新启用登陆按钮
                }
                else
                {
                    if (ReConnitonPanel.IsExits())
                    {
                        ReConnitonPanel.GetSingel().itfReConntion = false;
                    }
                }
            }
        }
        else
        {
            // Reached when no server is selected.
            UIMessageBox.GetSingel().Show("@{801}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
    }
	
	private void LoginServerCallBack()
    {
        // The first callback only announces success through the global event server. Later
        // callbacks replay the login and ask the entity and GUI layers to reconnect.
        if ( m_bLogined == false )
        {
            m_bLogined = true;

            Global.GetSingel().eventSrv.FireEvent((int)eGlobalEvent.GLOBAL_EVENT_LOGINSRV_SUCCESS, null);

        }
		else
		{
			// 重连 重新登陆
			SendLoginMsg( m_strAcct, m_strPassword, m_strUrl, null );
			
			// 实体层重连
			EntityManager.GetSingel().ReConniton();
			
			// UI层重连
			GuiMgr.GetSingel().ReConniton();
		}
		
		// 重连界面未关闭
		if( ReConnitonPanel.IsExits() == true )
        {
            // Runs in both branches, so any open reconnect panel closes once a connection
            // succeeds.
            ReConnitonPanel.Release();
        }
	}
	
	public void ReceiveMsg( Connect c,object obj) 
	{
        // Objects that are not ErlKVMessage are ignored. Otherwise the message's Cmd is the event
        // id, so handlers subscribe by command.
        ErlKVMessage msg = obj as ErlKVMessage;
        if( msg != null )
        {
            tagMsgEvent msgEvent = new tagMsgEvent();
            msgEvent.msg = msg;
            m_EventSrv.FireEvent(msg.Cmd, msgEvent);             
        }
	}
	
	public void SendMsg( ErlKVMessage msg, ReceiveFun handle )
	{
		// If any of these checks fails, the message is dropped without notice.
		if( msg != null && m_selectedSrv != null && g_erlNet != null && g_erlNet.isActive == true )
        {                	
            ConnectManager.manager().sendMessage(m_selectedSrv.strIp, m_selectedSrv.nPort, msg, handle, null);

            // isActive is checked again after sending, so the handler is registered with the
            // communications panel only if the connection is still active.
            if (g_erlNet.isActive == true)
            {
                MsgCommunicationsPanel.GetSingel().AddReceiveFun( handle );
            }
		}
	}

    public void SendLoginMsg(string strAcct,string strPassword, string strUrl, ReceiveFun handle)
    {
        // Credentials are stored even when null or empty, which then drops them from a reconnect
        // message as well.
        m_strAcct = strAcct;
        m_strPassword = strPassword;
        m_strUrl = strUrl;

        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.LOGIN);

        if (b_otherLongin)
        {
            msg = new ErlKVMessage(SMutual2CMsgCMD.LOGIN_OTHER);
        }
        msg.addValue("platform", new ErlString("1"));
        msg.addValue("server", new ErlInt(1));

		// Empty or null fields are left out of the message rather than sent as empty strings.
		if ( string.IsNullOrEmpty( strAcct ) == false ) 
		{
			msg.addValue("userid", new ErlString(strAcct));
		}
		
		if ( string.IsNullOrEmpty( strPassword ) == false )
		{
			msg.addValue("password", new ErlString(strPassword));
		}
		
		if ( string.IsNullOrEmpty( strUrl ) == false )
		{
			msg.addValue("login_url", new ErlString(strUrl));
		}
		
		MsgManager.GetSingel().SendMsg( msg, handle );
    }

    /// <summary>
    /// Pops one line from strTxt and removes it from the front. For "a\r\nb": the newline is at
    /// index 2, "a\r" is taken and trimmed to "a", and "b" remains. The next call returns "b" and
    /// leaves the string empty.
    /// </summary>
    private string _impReadLine(ref string strTxt)
    {
        if (strTxt != string.Empty)
        {
            int iFind = strTxt.IndexOf("\n");

            string strRel;

            if (iFind == -1)
            {
                strRel = strTxt;

                strTxt = string.Empty;
            }
            else
            {
                strRel = strTxt.Substring(0, iFind);

                strTxt = strTxt.Remove(0, iFind + 1);

            }

            strRel = strRel.TrimEnd(new char[] { '\r', '\n' });

            return strRel;
        }

        return string.Empty;
    }

    public void SelectSrv( int nIndex )
	{
		// Indexes outside 0 to Count - 1 leave the selection unchanged.
		if ( m_listSrv != null && nIndex >= 0 && nIndex <= m_listSrv.Count - 1 )
        {
            m_selectedSrv = m_listSrv[nIndex];
        }
	}
    
    /// <summary>
    /// Each line holds space-separated key=value pairs. For example, "port=9000 serverId=2" gives
    /// nPort 9000 and nServerId 2. Pieces without exactly one '=' and unknown keys are ignored.
    /// int.Parse throws on a non-numeric port or serverId.
    /// </summary>
    public void GetIpFile()
    {
        TextAsset textAsset = Resources.Load("ip") as TextAsset;

        if (textAsset != null)
        {
            string strText = textAsset.text;

            while (true)
            {
                string strData = _impReadLine(ref strText);
                // An empty line ends the loop, so any lines after a blank line are not read.
                if (string.IsNullOrEmpty(strData))
                {
                    break;
                }

                // Any line containing "//" anywhere is skipped in full, not just from that point.
                if (strData.IndexOf("//") != -1)
                    continue;

                tagSrvList info = new tagSrvList();

                string[] strValue;

                string[] strField;

                strValue = strData.Split(new string[] { " " }, System.StringSplitOptions.None);

                for (int i = 0; i != strValue.Length; ++i)
                {
                    strField = strValue[i].Split(new string[] { "=" }, System.StringSplitOptions.None);

                    if (strField != null && strField.Length == 2)
                    {
                        if (strField[0] == "ip")
                        {
                            info.strIp = strField[1];
                        }
                        else if (strField[0] == "port")
                        {
                            info.nPort = int.Parse(strField[1]);
                        }
                        else if (strField[0] == "platform")
                        {
                            info.strPlatform = strField[1];
                        }
                        else if (strField[0] == "serverId")
                        {
                            info.nServerId = int.Parse(strField[1]);
                        }
                    }
                }

                m_listSrv.Add(info);

                // 默认选择第一个服务器
                if (m_selectedSrv == null)
                {
                    m_selectedSrv = info;
                }
            }

            Resources.UnloadAsset(textAsset);
            textAsset = null;
        }
    }

    public void Dispose()
    {
        // Clears login state, stored credentials and every event subscription, including the
        // r_timeOut handler added by InitNet.
        m_bLogined = false;
        // g_erlNet may already be null after a detected drop.
        if (g_erlNet != null)
        {
            g_erlNet.close();
        }
        m_strUrl = string.Empty;
        m_strPassword = string.Empty;
        m_strAcct = string.Empty;
        m_EventSrv.UnSubscribeEventAll();
        m_loginInfo = null;
        g_erlNet = null;
    }

    public void IsNetDropped()
    {
        // Setting g_erlNet to null makes this condition false afterwards, so each drop opens the
        // reconnect panel only once.
        if (m_bLogined == true && g_erlNet != null && g_erlNet.socket != null && !g_erlNet.socket.Connected)
        {
            g_erlNet = null;

            if ( ReConnitonPanel.IsExits() == false )
            {
                ReConnitonPanel.GetSingel();
            }
        }
    }
	
}
