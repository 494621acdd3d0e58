/*
 * Lets the player set music and sound volume and switch each on or off, writing every change
 * straight to AudioManager, and offers logging out. Start shrinks the panel almost to nothing,
 * subscribes to the main background open-title event and fills the sliders from current
 * AudioManager values. The first such event unsubscribes and, one frame later, restores full size.
 * The exit button asks for confirmation and, on yes, tears down the running game state and
 * switches to the login scene.
 */
using UnityEngine;
using System.Collections;

public class SettingPanel : MonoBehaviour
{
    private UISlider m_uiSliderMusic = null;
    private UISlider m_uiSliderSound = null;
    /// <summary>
    /// Two switch sliders, index 0 for music on/off and index 1 for sound on/off, holding 1 for on
    /// and 0 for off.
    /// </summary>
    private UISlider[] m_uiSliderEnable = null;
	// Use this for initialization
	void Start ()
    {
        // Starts at a thousandth of full size; scale goes back to 1 only after the main background
        // open-title event arrives.
        gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        Global.GetSingel().eventSrv.SubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
        InitPanel();
	}
    void OnMainBgPanelOpenTitel(tagBaseEvent baseEvent)
    {
        // Unsubscribes on the first event, so later events of this type do not rerun the scale-up.
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
        // The coroutine runs on GameMainObj rather than on this panel.
        GameMainObj.GetSingel().StartCoroutine(Initialization());
    }
    IEnumerator Initialization()
    {
        yield return null;
        // Unity reports a destroyed component as null, so a panel destroyed during the one-frame
        // wait is not touched.
        if (this != null)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnDestroy()
    {
        Global.GetSingel().eventSrv.UnSubscribeEvent((int)eGlobalEvent.GLOBAL_EVENT_PANEL_MAINBG_PANEL_OPENTITEL, new tagEventData.CallBackFuntion(OnMainBgPanelOpenTitel));
    }

    void InitPanel()
    {
        if (m_uiSliderMusic == null)
        {
            // Each slider is looked up and filled from AudioManager only once; the lookup result
            // is used without a check, so the named child must exist.
            m_uiSliderMusic = GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarMusic");
            m_uiSliderMusic.sliderValue = AudioManager.GetSingel().itfMusicVal;
        }
        if (m_uiSliderSound == null)
        {
            m_uiSliderSound = GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarSound");
            m_uiSliderSound.sliderValue = AudioManager.GetSingel().itfSoundVal;
        }
        if (m_uiSliderEnable == null)
        {
            m_uiSliderEnable = new UISlider[2];
            // Index i reads child "Progress BarEnable" + (i + 1), so index 0 reads Progress
            // BarEnable1 for music and index 1 reads Progress BarEnable2 for sound.
            for (int i=0;i!=2;++i)
            {
                m_uiSliderEnable[i] = GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarEnable" + (i + 1));
                if (i == 0)
                {
                    m_uiSliderEnable[i].sliderValue = AudioManager.GetSingel().itfEnableMusic ? 1.0f : 0.0f;
                }
                else if (i == 1)
                {
                    m_uiSliderEnable[i].sliderValue = AudioManager.GetSingel().itfEnableSound ? 1.0f : 0.0f;
                }
            }
        }
    }

    void OnSliderChangeMusicVal(float val)
    {
        AudioManager.GetSingel().itfMusicVal = val;
    }
    void OnSliderChangeSoundVal(float val)
    {
        AudioManager.GetSingel().itfSoundVal = val;
    }

    void OnSliderChangeEnable1(float val)
    {
        // Only a value of exactly 1.0 counts as on; any other value, such as 0.5 while dragging,
        // turns music off and disables the music volume slider component.
        AudioManager.GetSingel().itfEnableMusic = (val == 1.0f ? true : false);
        if (m_uiSliderMusic != null)
        {
            m_uiSliderMusic.enabled = val == 1.0f ? true : false;
        }
    }
    void OnSliderChangeEnable2(float val)
    {
        // Same rule as OnSliderChangeEnable1, applied to sound and the sound volume slider.
        AudioManager.GetSingel().itfEnableSound = (val == 1.0f ? true : false);
        if (m_uiSliderSound != null)
        {
            m_uiSliderSound.enabled = val == 1.0f ? true : false;
        }
    }
    void OnSliderChangeEnable3(float val)
    {

    }
    void OnSliderChangeEnable4(float val)
    {

    }
    void OnSliderChangeEnable5(float val)
    {

    }
    void OnSliderChangeEnable6(float val)
    {

    }
    void OnSliderChangeEnable7(float val)
    {

    }
    void OnSliderChangeEnable8(float val)
    {

    }
    void OnSliderChangeEnable9(float val)
    {

    }
    void OnSliderChangeEnable10(float val)
    {

    }
    void OnSliderChangeEnable11(float val)
    {

    }

    void OnMianPageBtnClick()
    {
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("SettingAnchor", false, true);
    }

    void OnExitGameBtnClick(GameObject btn)
    {
        // Shows a two-button message box whose answer goes to OnCheckedCallBack.
        UIMessageBox.GetSingel().Show("@{637}@", true, OnCheckedCallBack, MessageBoxType.E_BUTTON_TYPE_TWO);
    }

    void OnCheckedCallBack(bool bClickSubmit)
    {
        // Cancelling leaves everything as it is; confirming logs out through AndroidSDKManager,
        // destroys all entities and the entity, message and global services, clears the main
        // player, hides the main, setting and main background anchors and switches the scene type
        // to login.
        if (bClickSubmit)
        {
            AndroidSDKManager.GetSingel().Loginout();
            EntityManager.GetSingel().DestoryEntityAll(true);
            EntityManager.GetSingel().Destory();
            MsgManager.GetSingel().Dispose();
            Global.SetMainPlayer(null);
            Global.GetSingel().Destory();

            GuiMgr.GetSingel().ShowPanelObj("MainAnchor", false, true);
            GuiMgr.GetSingel().ShowPanelObj("SettingAnchor", false, true);
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false, true);
            ScenceManager.GetSingel().Type = eScenceType.E_SCENCE_T_LOGIN;
        }
    }
}
