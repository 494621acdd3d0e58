using UnityEngine;

public class Platform_PPS : MonoBehaviour
{
	public const string SEND_LOGIN_ENTER_GAME = "enterGame";
	public const string SEND_LOGIN_CREATE_ROLE = "createRole";
	private void Start()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			Global.GetSingel().eventSrv.SubscribeEvent( 4, onLoginSuccess );
			
			Global.GetSingel().eventSrv.SubscribeEvent( 3, onCreateRole );
		}
	}
	
	private void onCreateRole( tagBaseEvent e )
	{
		#if UNITY_ANDROID
		if( Application.platform != RuntimePlatform.WindowsEditor )
		{
			using( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
			{
				using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					jo.Call( SEND_LOGIN_CREATE_ROLE );
					
					GameObject.Destroy( this );
				}
			}
		}
		#endif
	}

	private void onLoginSuccess( tagBaseEvent e )
	{
		Global.GetSingel().eventSrv.UnSubscribeEvent( 3, onCreateRole );
			
		Global.GetSingel().eventSrv.UnSubscribeEvent( 4, onLoginSuccess );
		#if UNITY_ANDROID
		if( Application.platform != RuntimePlatform.WindowsEditor )
		{
			using( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
			{
				using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") )
				{
					jo.Call( SEND_LOGIN_ENTER_GAME );
					
					GameObject.Destroy( this );
				}
			}
		}
		#endif
	}

}
