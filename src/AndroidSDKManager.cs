/*
 * Bridges the game and a native Android SDK in both directions. Outgoing requests go through
 * ClientCallSDK, which calls a named method on the current Unity activity. Incoming replies arrive
 * as JSON text at OnGetMessage and are routed by their "head" value in SDKCallClient. A
 * server-list reply fills MsgManager's server list, preselects a server and starts data loading.
 * An auth reply stores login info and connects to the selected server, and a goods-list reply is
 * handed to the callback set by GetShopMallData.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using MiniJSON;

public class AndroidSDKManager : MonoBehaviour
{
	/// <summary>
	/// Head values expected in incoming messages; SDKCallClient matches each one exactly against
	/// the message's "head" field.
	/// </summary>
	public const string GET_PLATFORM_SUCCESS = "get_platform_success";
	public const string GET_PLATFORMAPPVER_SUCCESS = "get_platform_appver";
	public const string GET_SERVERLIST_SUCCESS = "get_server_list_sucess";
    public const string GET_SERVERLIST_FAILED = "get_server_list_failed";
	public const string GET_AUTH_FAILED = "auth_failed";
	public const string GET_AUTH_SUCCESS = "auth_sucess";
	public const string GET_PLATFORMUSERID_SUCCESS = "get_platform_userid_success";
	public const string GET_GOODSLIST_SUCCESS = "pay_goods_list";
	public const string GET_AUTH_LOGOUT = "auth_logout";
	public const string GET_APPINFO_SUCCESS = "get_app_info";
	
	/// <summary>
	/// Method names called on the native activity by ClientCallSDK or showWebPage.
	/// </summary>
	public const string SEND_LOGOUT = "loginout";
	public const string SEND_LOGIN = "login";
	public const string SEND_GOODSLIST = "getGoodsList";
	public const string SEND_PLATFORMUSERID = "getPlatformUserId";
	public const string SEND_GETPLATFORM = "getPlatform";
	public const string SEND_BUY = "buy";
	public const string SEND_SERVERLIST = "getServerList";
	public const string SEND_APPINFO = "getAppInfo";
	public const string SEND_SHARE = "share";
	public const string SEND_SHOWWEB = "showWebPage";
	public const string SEND_EXIT = "exit";

    /// <summary>
    /// GameMainObj checks this at startup: on Android or iPhone, true sends the game through the
    /// SDK server-list flow instead of loading data directly.
    /// </summary>
    public bool isEnabledSdk = false;
	
    [DllImport("__Internal")]
    private static extern void _login(string serverId);
    [DllImport("__Internal")]
    private static extern void _getServerList();
    [DllImport("__Internal")]
    private static extern void _getGoodsList();
    [DllImport("__Internal")]
    private static extern void _buy(string itemId);
    [DllImport("__Internal")]
    private static extern void _showWebPage(string url, int args);	

	//singleton
	private static AndroidSDKManager m_Mgr = null;
	
	/// <summary>
	/// Receives the raw goods-list JSON; it is set by GetShopMallData and used by ParsShopMallList.
	/// </summary>
	private ShopMallSDKDataCallBack shopMallCall = null;

	void Awake()
	{
		// Each Awake overwrites the static reference, so GetSingel returns the most recently woken
		// instance.
		m_Mgr = this;
		
		DontDestroyOnLoad(this);
	}
	
	void OnDestroy()
	{
		// After this object is destroyed, GetSingel returns null.
		m_Mgr = null;
	}
	
	//Singleton model.
	public static AndroidSDKManager GetSingel()
	{
		return m_Mgr;
	}

	//{{/////////////////////////////////////////////////ReceiveMessage
	public void OnGetMessage(string message)
	{
		//执行客户端操作
		SDKCallClient(message);
	}

	//}}///////////////////////////////////////////////// RecevieMessage

	//{{////////////////////////////////////////////// SendMessge

    private void ClientCallSDK(string strFucName, string strParameter = "")
    {
        // Calls are skipped in the Windows editor; every other platform goes through the Android
        // activity bridge.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // An empty parameter selects the no-argument call, so Login("") calls login()
                    // rather than login with a string.
                    if (string.IsNullOrEmpty(strParameter))
                    {
                        jo.Call(strFucName);
                    }
                    else
                    {
                        jo.Call(strFucName, strParameter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expects strVal to parse to a JSON object with a "head" string, plus a "body" for the success
    /// heads. Unparseable input shows message @{776}@ and stops.
    /// </summary>
    public void SDKCallClient(string strVal)
    {

        NGUIDebug.Log(strVal);
        Dictionary<string, object> data = Json.Deserialize(strVal) as Dictionary<string, object>;

        if (data == null)
        {

            UIMessageBox.GetSingel().Show("@{776}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
            return;
        }
        
        

        // verify or auth fail.
        if (data["head"].ToString().CompareTo(GET_AUTH_FAILED) == 0)
        {
            // On auth failure, dismissing the box re-enables the login button through
            // GetSrvInfoFailedCallBack.
            UIMessageBox.GetSingel().Show("@{540}@", true, GetSrvInfoFailedCallBack, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        else if (data["head"].ToString().CompareTo(GET_SERVERLIST_FAILED) == 0)
        {
            // Dismissing this box requests the server list again, whichever button was pressed.
            UIMessageBox.GetSingel().Show("@{582}@", true, GetSrvListFailedCallBack, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        else if (data["head"].ToString().CompareTo(GET_SERVERLIST_SUCCESS) == 0)
        {
            // The body is parsed again from its string form, so it must arrive as JSON text inside
            // a string. That text may be an object with a "servers" array or a bare array.
            Dictionary<string, object> newdata = Json.Deserialize(data["body"].ToString()) as Dictionary<string, object>;
            if (newdata != null && newdata.ContainsKey("servers")) { 
                ParsServerList(newdata["servers"] as List<object>);
            } else
            {
                ParsServerList(Json.Deserialize(data["body"].ToString()) as List<object>);
            }
            // Hides the SDK panel and starts the same data load that non-SDK starts use.
            GuiMgr.GetSingel().ShowPanelObj("SDKAnchor", false);
            GameMainObj.GetSingel().LoadData();
        }
        else if (data["head"].ToString().CompareTo(GET_GOODSLIST_SUCCESS) == 0)
        {
			ParsShopMallList(data["body"].ToString());
        }
        else if (data["head"].ToString().CompareTo(GET_AUTH_SUCCESS) == 0)
        {
            ParsLoginSuccess(data["body"].ToString());
        }
        else
        {
            // Unknown heads show message @{777}@ followed by the head text, then re-enable login
            // as an auth failure does.
            UIMessageBox.GetSingel().Show("@{777}@" + data["head"].ToString(), true, GetSrvInfoFailedCallBack, MessageBoxType.E_BUTTON_TYPE_ONE);
        }
        
    }
    private void GetSrvListFailedCallBack(bool bClickSubmit)
    {
        getServerList();
    }
    private void GetSrvInfoFailedCallBack(bool bClickSubmit)
    {
        // Re-enables the login panel's button only if both the panel and the button exist.
        LoginPanel login = GuiMgr.GetComponentOnRoot<LoginPanel>("LoginPanel");
        if (login != null && login.UIbtnMsg != null)
        {
            login.UIbtnMsg.enabled = true;
        }
    }
    //解析验证数据
    private void ParsLoginSuccess(string jsonData)
    {
        // Empty or non-object bodies are ignored, leaving itfCurLogin as Login left it.
        if (!string.IsNullOrEmpty(jsonData))
        {
            Dictionary<string, object> serverInfo = Json.Deserialize(jsonData) as Dictionary<string, object>;
            if (serverInfo != null)
            {
                MsgManager.GetSingel().itfCurLogin = new tagLoginInfo();
                MsgManager.GetSingel().itfCurLogin.Init(serverInfo);
                // Without a selected server, the login info is stored but no connection is made.
                if (MsgManager.GetSingel().m_selectedSrv != null)
                {
                    string strUrl = MsgManager.GetSingel().itfCurLogin.game_base_url;
                    // game_base_url is expected to hold a host and a port separated by a space, so
                    // "gameserver 9000" gives strIp "gameserver" and nPort 9000. With fewer than
                    // two parts, message @{780}@ is shown and LoginServer is not called. A
                    // non-numeric port makes int.Parse throw.
                    string[] strTemp = strUrl.Split(new string[] { " " }, System.StringSplitOptions.None);
                    if (strTemp != null && strTemp.Length > 1)
                    {
                        MsgManager.GetSingel().m_selectedSrv.strIp = strTemp[0];
                        MsgManager.GetSingel().m_selectedSrv.nPort = int.Parse(strTemp[1]);
                    }
                    else{
                        UIMessageBox.GetSingel().Show("@{780}@", true, null, MessageBoxType.E_BUTTON_TYPE_ONE);
                        return;
                    }

                    MsgManager.GetSingel().LoginServer();
                }
            }
        }
    }

    //解析商品列表数据
    private void ParsShopMallList(string jsonData)
    {
        // Passes the JSON on unparsed. With no registered callback or an empty body, only a debug
        // line is logged.
        if (shopMallCall != null && !string.IsNullOrEmpty(jsonData))
        {
            shopMallCall(jsonData);
        }
        else
        {
            NGUIDebug.Log("shopMallCall is " + (shopMallCall == null ? "null" : "NOTNULL\n jsonData is " + (jsonData == null ? "null":"NOTNULL")));            
        }
    }

    //解析当前的服务器列表，更显界面数据
    private void ParsServerList(List<object> jsonData)
 	{
 		// A null list leaves the previous server list and selection untouched.
 		List<object> listData = jsonData;
 		if (listData == null)
 		{
 			return;
 		}
 	    // Replaces the whole list and skips null entries; entries that are not JSON objects reach
 	    // Init as null.
 	    MsgManager.GetSingel().itfServerList = new List<tagSrvList>();
 		foreach (object itfSrv in listData)
 		{
 			if (itfSrv != null)
 			{
 				tagSrvList Srv = new tagSrvList();
                Srv.Init(itfSrv as Dictionary<string, object>);
 				MsgManager.GetSingel().itfServerList.Add(Srv);
 			}
 		}

 		//预先选中服务器和IP
 		if (MsgManager.GetSingel().itfServerList != null && MsgManager.GetSingel().itfServerList.Count > 0)
 		{
            // "-1" is the default and means no id was saved. A saved id such as "12" selects the
            // server whose sid is "12" if one exists; otherwise the first server is selected.
            string strLastId = PlayerPrefs.GetString("SDKLastLoginID", "-1");
            if (strLastId.CompareTo("-1") != 0)
            {
                tagSrvList itfTempSrvList = MsgManager.GetSingel().itfServerList.Find(delegate(tagSrvList child)
                {
                    return child.sid.CompareTo(strLastId) == 0;
                });

                if (itfTempSrvList != null)
                {
                    MsgManager.GetSingel().m_selectedSrv = itfTempSrvList;
                    return;
                }
            }

 			tagSrvList itfTempSrv = MsgManager.GetSingel().itfServerList[0];
 			if (itfTempSrv != null)
 			{
 				MsgManager.GetSingel().m_selectedSrv = itfTempSrv;
 			}
 		}
 	}

    //communicate with Native
    public void getServerList()
    {
        ClientCallSDK(SEND_SERVERLIST, string.Empty);
    }
    public void InitGameMallData()
    { 
        ClientCallSDK(SEND_GOODSLIST, string.Empty);
    }
	/// <summary>
	/// Only stores the callback. The goods list is requested by InitGameMallData and delivered
	/// through ParsShopMallList when the reply is routed.
	/// </summary>
	public void GetShopMallData(ShopMallSDKDataCallBack callback)
	{
        
		shopMallCall = callback;
	}

	public	void Login(string serverSid)
	{	
        ClientCallSDK(SEND_LOGIN, serverSid);  
		// Clears the previous login info so ParsLoginSuccess builds a fresh one from the next auth
		// reply.
		MsgManager.GetSingel().itfCurLogin = null;
	}
	
    public void Loginout()
    {
        ClientCallSDK(SEND_LOGOUT, string.Empty);
	}

    public void ShopMallBuy(string itemId)
    {
        
        ClientCallSDK(SEND_BUY, itemId); 
    }

    public void Quit()
    {
        ClientCallSDK(SEND_EXIT, string.Empty);
    }

    public void showWebPage(string url)
    {
        // Bypasses ClientCallSDK because this native method takes a string and an int; the int
        // passed here is always 0.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(SEND_SHOWWEB, url, 0);
                }
            }
        }
    }
	//}}/////////////////////////////////////////////////SendMessge

}
