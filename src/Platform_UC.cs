using UnityEngine;

public class Platform_UC : MonoBehaviour 
{
	public const string SEND_LOGIN_GAME_ROLE = "GameRole"; //进入游戏 给账号管理器传输数据
	void Start(){
		if( Application.platform == RuntimePlatform.Android )
		{
			Global.GetSingel().eventSrv.SubscribeEvent( 
				4,
				onLoginSuccess);
		}
	}

	private void onLoginSuccess( tagBaseEvent e )
	{
		Global.GetSingel().eventSrv.UnSubscribeEvent( 
			4,
			onLoginSuccess);

        string userid = MsgManager.GetSingel().itfCurLogin.userId;
        string playername = Global.GetMainPlayer().GetPropertyStr(eRoleBaseProperty.NAME);
        string lv = Global.GetMainPlayer().GetLevel().ToString();
        int serverid =  int.Parse(MsgManager.GetSingel().m_selectedSrv.sid);
        string serverName = MsgManager.GetSingel().m_selectedSrv.name;

#if UNITY_ANDROID
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(SEND_LOGIN_GAME_ROLE, userid, playername, lv, serverid, serverName);

                    GameObject.Destroy(this);
                }
            }
        }
#endif 
	}
}
