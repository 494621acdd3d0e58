/*
 * Shows loading progress until DataManager reports that loading has finished, then switches the
 * scene type to login and destroys this panel's parent object. Start looks up the bar, the
 * percentage label and a random tip once. Update then polls the loader every frame.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {
    /// <summary>
    /// Found under the parent by the name "Progress BarTime" in Start, unless it was already
    /// assigned.
    /// </summary>
    private UISlider m_uiSliderTime;
    private UILabel m_uiLabelInfo;
    /// <summary>
    /// Set once loading finishes, so the progress branch stops writing to the bar and label after
    /// the scene switch has been requested.
    /// </summary>
    private bool b_ToLogin = false;

    // Use this for initialization
    void Start () {        
        if (m_uiSliderTime == null)
        {
            m_uiSliderTime = GuiMgr.GetComponentOnParent<UISlider>(gameObject, "Progress BarTime");
        }
        if (m_uiLabelInfo == null)
        {
            m_uiLabelInfo = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelInfo");
        }
        UILabel uiLabelTips = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTips");
        if (uiLabelTips != null)
        {
            // Unity's integer Random.Range excludes its upper bound, so the tip id is between
            // 23001 and 23179, and that id selects the language entry.
            int nTipId = UnityEngine.Random.Range(23001, 23180);
            uiLabelTips.text = DataManager.GetLanguage((uint)nTipId);
        }
	}
	
	// Update is called once per frame
	void Update () {	
	    UpdateInfo();
	}

    void UpdateInfo()
    {
        // Polled every frame, and the first frame that sees the load finished requests the login
        // scene and tears the panel down.
        if (DataManager.GetSingel().IsLoadFinish())
        {
            ScenceManager.GetSingel().Type = eScenceType.E_SCENCE_T_LOGIN;
            // Destroys the parent rather than this object, so the whole loading UI goes away with
            // it.
            Object.DestroyObject(transform.parent.gameObject);
            b_ToLogin = true;
        }
        else
        {
            if (!b_ToLogin)
            {
				//进度条
                float rateProgress = (float)(DataManager.g_LoaderIndex / (float)DataManager.g_LoaderMax);
                if (m_uiSliderTime != null)
                {
                    m_uiSliderTime.sliderValue = rateProgress;
                }
				//进度显示
                if(m_uiLabelInfo != null)
                {
                    // The fraction is truncated, not rounded: g_LoaderIndex 7 of g_LoaderMax 27
                    // gives about 0.259, which is shown as "25%".
                    m_uiLabelInfo.text = ((int)(rateProgress * 100)).ToString() + "%";
                }
            }
        }
    }

}
