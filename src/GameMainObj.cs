/*
 * Drives startup and per-frame upkeep from a single persistent object. Awake fixes the frame rate
 * and sleep settings and calls the manager singletons. Start chooses between the SDK flow, where
 * AndroidSDKManager calls LoadData once the server list arrives, and loading data directly. Each
 * frame refreshes a debug label, each fixed step advances both timer managers, and OnDestroy tears
 * the managers down and restores screen sleep.
 */
using System;
using UnityEngine;

public class GameMainObj : MonoBehaviour
{
    /// <summary>
    /// Static, so the FPS panel is created at most once across instances.
    /// </summary>
    public static GameObject m_objFpsPanel = null;
    private UILabel m_uiLabelFps = null;

    private float m_fFPSBeginTime = 0.0f;
    private int m_FPSBeginFrame = 0;

    /// <summary>
    /// Set while the quit box is open, so repeated Escape presses, or OnGUI running several times
    /// in one frame, do not open a second box.
    /// </summary>
    private bool bShowQuit = false;

    //singlton
    private static GameMainObj g_Singel = null;
    public static GameMainObj GetSingel()
    { return g_Singel; }

    void Awake()
    {
        // The first instance keeps the singleton, but later instances still run the setup below.
        if (g_Singel == null)
        {
            g_Singel = this;
        }
        Application.targetFrameRate = 45;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        DontDestroyOnLoad(this);

        InitGame();
    }

    void Start()
    {
        // Start runs after every Awake in the loaded scene, so an AndroidSDKManager in that scene
        // has already set its singleton.
        LoginSdk();
    }

    private void LoginSdk() {
        // On other platforms, or with the SDK disabled, data loads at once.
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            && AndroidSDKManager.GetSingel().isEnabledSdk)
        {
            GuiMgr.GetSingel().ShowPanelObj("SDKAnchor", true);
            AndroidSDKManager.GetSingel().getServerList();
        }
        else {
            LoadData();
        }
    }

    public void LoadData()
    {
        GuiMgr.GetSingel().ShowPanelObj("LoadingAnchor", true);
        DataManager.GetSingel().LoadData();
    }

    void OnGUI()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer && Input.GetKeyDown(KeyCode.Escape) && !bShowQuit)
        {
            UIMessageBox.GetSingel().Show("@{637}@", true, OnCheckedCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
            bShowQuit = true;
        }

    }

    void Update()
    {
        //fps
        if (m_uiLabelFps != null && Time.time - m_fFPSBeginTime >= 0.5f)
        {
			// The label refreshes at most every half second. Fps is the number of frames since the
			// last refresh times two, so 23 frames in the window shows 46. The window can run
			// slightly past 0.5 s, which makes the figure a little high.
			string strFps = Version.strVersion + "\n";

            if (MsgManager.GetSingel().m_selectedSrv != null)
            {
                     strFps += "Ip: " + MsgManager.GetSingel().m_selectedSrv.strIp + " : " + MsgManager.GetSingel().m_selectedSrv.nPort + "\n";
            }

            strFps += "Fps: " + ((float)(Time.frameCount - m_FPSBeginFrame) * 2) + "\n";

            strFps += "Frame: " + Time.frameCount + "\n";

            m_fFPSBeginTime = Time.time;
            m_uiLabelFps.text = strFps;
            m_FPSBeginFrame = Time.frameCount;
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timers advance by that
        // amount per physics step.
        TimerMgr.GetSingel().UpdateTime(Time.deltaTime);
        TimerManager.manager().update();
    }

    void CreateFpsPanel(bool bCreate)
    {
        if (m_objFpsPanel == null && bCreate == true)
        {
            m_objFpsPanel = GuiMgr.GetSingel().ShowPanelObj("FpsAnchor", true);

            if (m_uiLabelFps == null)
            {
                m_uiLabelFps = GuiMgr.GetComponentOnParent<UILabel>(m_objFpsPanel, "LabelFps");


            }

        }
    }

    /// <summary>
    /// Calls each manager's GetSingel in a fixed order; for ScenceManager, this is what creates the
    /// instance.
    /// </summary>
    void InitGame()
    {
        AudioManager.GetSingel();
        TimerMgr.GetSingel();
        GuiMgr.GetSingel();

        MsgManager.GetSingel();
        Global.GetSingel();
        EntityManager.GetSingel();
        ScenceManager.GetSingel();

        bool bCreateFps = true;

        // The FPS panel and NGUI debug output are enabled only off Android and iPhone.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            bCreateFps = false;
        }

        CreateFpsPanel(bCreateFps);

        NGUIDebug.mBShow = bCreateFps;
    }

    void OnDestroy()
    {
        AudioManager.GetSingel().Destory();
        ScenceManager.GetSingel().Destory();
        EntityManager.GetSingel().Destory();
        Global.GetSingel().Destory();
        DataManager.GetSingel().Destory();
        GuiMgr.GetSingel().Destory();
        MsgManager.GetSingel().Destory();
        TimerMgr.GetSingel().Destory();

        //recover the screen saver.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Clears the guard on either button so Escape can open the box again.
    /// </summary>
    void OnCheckedCallBack(bool bClickSubmit)
    {
        if (bClickSubmit)
        {
            AndroidSDKManager.GetSingel().Quit();
        }
        bShowQuit = false;
    }
}

//////////////////version-control//////////////////
public class Version
{
    /// <summary>
    /// Placed at the start of the debug label text in Update.
    /// </summary>
    public static string strVersion = "$Id: Version.cs 2099 2014-02-27 08:08:47Z devuser $";
}
