/*
 * Plays the level-up popup as a chain of tweens. GetSingel creates the anchor once, and Start
 * hides the main background. Init then caches the child objects, plays a sound and fills the tip
 * labels from the level's property row. Starting at OnBabyMoveFinished, each tween's finish
 * handler starts the next: blue back, title, level text, then the tips in order, jumping to the
 * last step as soon as the next tip is inactive. The last step enables the panel collider and
 * shows the continue tip; OnPanelClick then restores the background, runs the callback, hides the
 * anchor and fires the level-up finished event.
 */
using UnityEngine;

public class AnimationManagersLevelUpPanel : MonoBehaviour
{
    GameObject m_objLeveUpTitle = null;
    GameObject m_objBlueBack = null;
    GameObject m_objLevelText = null;
    GameObject m_objTip1 = null;
    GameObject m_objTip2 = null;
    GameObject m_objTip3 = null;
    GameObject m_objMobilityTip = null;
    GameObject m_objVitalityTip = null;
    GameObject m_objGoOnTip = null;
    public AnimationPanelClose m_onPanelClose = null;
    static AnimationManagersLevelUpPanel g_Instance;
    /// <summary>
    /// Set from outside through itfNeedShowOnce; AutoCheckShow clears it once a panel is shown.
    /// </summary>
    private static bool m_bNeedShowOnce = false;
    public static bool itfNeedShowOnce { get { return m_bNeedShowOnce; } set { m_bNeedShowOnce = value; } }

    void Start()
    {
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false);
        }
        Init();
    }
    void Update()
    {
    }

    /// <summary>
    /// Returns null when there is no main player or the anchor cannot be created; otherwise the
    /// existing instance is reused.
    /// </summary>
    public static AnimationManagersLevelUpPanel GetSingel()
    {
        if (g_Instance == null)
        {
            Entity mainPlayer = Global.GetMainPlayer();
            if (mainPlayer != null)
            {
                GameObject objLeveUp = GuiMgr.GetSingel().CreatePanelObj("AnimationManagersLevelUpAnchor");
                if (objLeveUp != null)
                {
                    g_Instance = GuiMgr.GetComponentOnParent<AnimationManagersLevelUpPanel>(objLeveUp, "AnimationManagersLevelUpPanel");
                    objLeveUp.SetActive(true);
                }
            }
        }
        return g_Instance;
    }

    /// <summary>
    /// Skips the lookup for any field already set, so a repeated call does not search again.
    /// </summary>
    private void Init()
    {
        if(m_objLeveUpTitle == null)
        {
            m_objLeveUpTitle = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteLevelUp");
        }
        if(m_objBlueBack == null)
        {
            m_objBlueBack = GuiMgr.GetSingel().GetPanelObj(gameObject, "SpriteMiddleBlueBack");
        }
        if(m_objLevelText == null)
        {
            m_objLevelText = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelLevelText");
        }
        if(m_objTip1 == null)
        {
            m_objTip1 = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTip1");
        }
        if(m_objTip2 == null)
        {
            m_objTip2 = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTip2");
        }
         if(m_objTip3 == null)
        {
            m_objTip3 = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTip3");
        }
        if(m_objMobilityTip == null)
        {
            m_objMobilityTip = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTip4");
        }
        if(m_objVitalityTip == null)
        {
            m_objVitalityTip = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTip5");
        }
         if(m_objGoOnTip == null)
        {
            m_objGoOnTip = GuiMgr.GetSingel().GetPanelObj(gameObject, "LabelTipsClick");
        }

        AudioManager.GetSingel().PlaySound("006", false);
        int currentLevel = 0;
        if (Global.GetMainPlayer() != null)
        {
            currentLevel = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL);
        }
        // Tip text comes from the row for the current level, with field 1 split on "&". With no
        // row, the labels keep their scene text and state.
        Property property = DataManager.GetSingel().itfManagerLevelUpPropertyLoader.GetProperty(currentLevel);
        if (property == null)
        {
            return;
        }
        string[] tags = property.ToMultiString(1u, "&");
        // LabelTip1 to LabelTip5 are the objects cached above as the three tips, the mobility tip
        // and the vitality tip. Only the first tags.Length labels are activated; for example, two
        // tags activate LabelTip1 and LabelTip2. This decides how far the tween chain runs.
        UILabel[] labels = new UILabel[5];
        for (int i = 0; i < tags.Length; i++)
        {
            labels[i] = GuiMgr.GetComponentOnParent<UILabel>(gameObject, "LabelTip" + (i + 1).ToString());
            if (labels[i] == null)
            {
                return;
            }
            labels[i].gameObject.SetActive(true);
            labels[i].text = tags[i];
        }
    }

    /// <summary>
    /// Entry point of the tween chain, written as a tween finish handler; it also spawns a particle
    /// on objParticle.
    /// </summary>
    private void OnBabyMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objBlueBack, 0.3f, new Vector3(25, 53, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.onFinished = OnMiddleBlueBackMoveFinished;
        GameObject objTmp = GuiMgr.GetSingel().GetPanelObj(gameObject,"objParticle");
        GuiMgr.CreateParticle(ref objTmp, "kapianyanhua", null);
    }
    private void OnMiddleBlueBackMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objLeveUpTitle, 0.3f, new Vector3(58, 76, 0));
        tp.method = UITweener.Method.EaseOut;
        tp.onFinished = OnLevelUpTitleMoveFinished;
    }
    private void OnLevelUpTitleMoveFinished(UITweener tween)
    {
        if (Global.GetMainPlayer() != null)
        {
            GameObject objTemp = tween.gameObject;
            GuiMgr.CreateParticle(ref objTemp, "Upgrade_effects_one", null);

            UILabel lable = m_objLevelText.GetComponent<UILabel>();
            if (lable != null)
            {
                // The label reads language string 541 followed by the level.
                lable.text = DataManager.GetLanguage(541) + Global.GetMainPlayer().GetLevel().ToString();
            }
        }
        TweenPosition tp = TweenPosition.Begin(m_objLevelText, 0.3f, new Vector3(45, 16, -6));
        tp.method = UITweener.Method.EaseOut;
        tp.onFinished = OnLevelTextMoveFinished;
    }
    private void OnLevelTextMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objTip1, 0.3f, new Vector3(45, -23, -6));
        tp.method = UITweener.Method.EaseOut;
        // Chooses the next handler by whether the following tip is active, so hidden tips are
        // skipped and the chain always ends at OnVitalityTipMoveFinished.
        if(m_objTip2.gameObject.activeSelf)tp.onFinished = OnTacticsTipMoveFinished;
        else tp.onFinished = OnVitalityTipMoveFinished;
    }
    private void OnTacticsTipMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objTip2, 0.3f, new Vector3(45, -63, -6));
        tp.method = UITweener.Method.EaseOut;
        if(m_objTip3.gameObject.activeSelf)tp.onFinished = OnBabyTipMoveFinished;
        else tp.onFinished = OnVitalityTipMoveFinished;
    }
    private void OnBabyTipMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objTip3, 0.3f, new Vector3(45, -99, -6));
        tp.method = UITweener.Method.EaseOut;
        if (m_objMobilityTip.gameObject.activeSelf) tp.onFinished = OnFunctionTipMoveFinished;
        else tp.onFinished = OnVitalityTipMoveFinished;
    }
    private void OnFunctionTipMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objMobilityTip, 0.3f, new Vector3(45, -137, -6));
        tp.method = UITweener.Method.EaseOut;
        if (m_objVitalityTip.gameObject.activeSelf) tp.onFinished = OnMobilityTipMoveFinished;
        else tp.onFinished = OnVitalityTipMoveFinished;
    }
    private void OnMobilityTipMoveFinished(UITweener tween)
    {
        TweenPosition tp = TweenPosition.Begin(m_objVitalityTip, 0.3f, new Vector3(45, -168, -6));
        tp.method = UITweener.Method.EaseOut;
        tp.onFinished = OnVitalityTipMoveFinished;
    }
    /// <summary>
    /// Enables the panel's collider at the end of the animation and shows the continue tip.
    /// </summary>
    private void OnVitalityTipMoveFinished(UITweener tween)
    {
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        if (box != null)box.enabled = true;
         m_objGoOnTip.SetActive(true);
    }

    /// <summary>
    /// Runs the callback before hiding the anchor. The finish event carries the level read at click
    /// time.
    /// </summary>
    private void OnPanelClick()
    {
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        }
        if (m_onPanelClose != null)
        {
            m_onPanelClose();
        }
        GuiMgr.GetSingel().ShowPanelObj("AnimationManagersLevelUpAnchor", false, true);

        if (Global.GetMainPlayer() != null)
        {
            tagEntityLevUpFinishEvent eventData = new tagEntityLevUpFinishEvent();
            eventData.curentLVL = Global.GetMainPlayer().GetPropertyInt(eRoleBaseProperty.LEVEL);
            Global.GetMainPlayer().eventSrv.FireEvent((int)eEntityEvent.ENTITY_EVENT_LVL_UP_FINISH, eventData); 
        }
    }

    /// <summary>
    /// The flag is cleared after Show. If GetSingel returns null, the flag stays set and a later
    /// check tries again.
    /// </summary>
    public static void AutoCheckShow(AnimationPanelClose onClose)
    {
        if (m_bNeedShowOnce)
        {
            AnimationManagersLevelUpPanel panel = GetSingel();
            if (panel != null)
            {
                panel.Show(onClose);
                m_bNeedShowOnce = false;
            }
        }
    }

    /// <summary>
    /// Stores the callback only when a main player and an instance exist; otherwise the callback is
    /// dropped.
    /// </summary>
    private void Show(AnimationPanelClose onClose)
    {
        if (Global.GetMainPlayer() != null && g_Instance != null)
        {
            m_onPanelClose = onClose;
        }
    }
}
