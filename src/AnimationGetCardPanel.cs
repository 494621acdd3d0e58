/*
 * Plays an animated sequence for cards just obtained. A caller gets the panel through GetSingel,
 * queues cards with AddData, then calls Show. Show plays a background particle whose destroy
 * callback starts RunData. RunData handles the list head: the card drops in and bounces, then
 * either flies off while the next card starts, or, if it was the last, stays while the end branch
 * lets the player close the panel. OnPanelClick1 runs the close callback, restores the main
 * background and calls Release.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued card, whose id and type are passed to CardsManager.CreateVirtualCards.
/// </summary>
public class tagAnimationGetCardPanelData
{
    public uint uID;
    public eCardsType eType;
}
public class AnimationGetCardPanel : MonoBehaviour
{
    private List<tagAnimationGetCardPanelData> m_listData;
    /// <summary>
    /// Set by Show so that repeated calls return early.
    /// </summary>
    bool m_bRun = false;
    public AnimationPanelClose m_onPanelClose = null;

    private static AnimationGetCardPanel g_Instance = null;
	// Use this for initialization
	void Start ()
    {
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
       
	}

    /// <summary>
    /// Creates the "AnimationGetCardAnchor" panel whenever no instance is held. The data list
    /// exists only for an instance made here; otherwise AddData does nothing.
    /// </summary>
    public static AnimationGetCardPanel GetSingel()
    {
        if (g_Instance == null)
        {
            GameObject objAnchorPanel = GuiMgr.GetSingel().CreatePanelObj("AnimationGetCardAnchor");
            if (objAnchorPanel != null)
            {
                objAnchorPanel.SetActive(true);
                g_Instance = GuiMgr.GetComponentOnParent<AnimationGetCardPanel>(objAnchorPanel, "AnimationGetCardPanel");
                g_Instance.gameObject.SetActive(true);
                g_Instance.m_listData = new List<tagAnimationGetCardPanelData>();
            }
        }
        return g_Instance;
    }
    /// <summary>
    /// Appends to the end of the queue. If the list was never created, the card is silently
    /// ignored.
    /// </summary>
    public void AddData(uint uCardId,eCardsType eType)
    {
        if (m_listData != null)
        {
            tagAnimationGetCardPanelData data = new tagAnimationGetCardPanelData();
            data.uID = uCardId;
            data.eType = eType;
            m_listData.Add(data);
        }
    }
    /// <summary>
    /// Animates the list head. Each path removes that entry before calling RunData again, so the
    /// recursion ends in the else branch once the list is empty.
    /// </summary>
    void RunData()
    {
        if(m_listData!=null&&m_listData.Count>0)
        {
            tagAnimationGetCardPanelData data = m_listData[0];

            if (data != null)
            {
                Cards cardsVia = CardsManager.CreateVirtualCards((eCardsType)data.eType, (uint)data.uID);
                if(cardsVia!=null)
                {
                    GameObject objCard = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objCard");
                    if (objCard != null)
                    {
                        GameObject objCardTemp = GuiMgr.GetSingel().CreateCardEntity(cardsVia);
                        if (objCardTemp!=null)
                        {
                            objCardTemp.transform.parent  = objCard.transform.parent;
                            objCardTemp.transform.localPosition = new Vector3(0,0,0);
                            objCardTemp.transform.localScale = Vector3.one;

                            // The card drops from y = 5 to its parent's origin in 0.2 s. At the
                            // same time it shrinks from twice its size to 0.95 of it with a
                            // bounce.
                            TweenPosition posTween = TweenPosition.Begin(objCardTemp,0.2f,Vector3.zero);
                            if(posTween!=null)
                            {
                                posTween.from = new Vector3(0, 5,0);
                            }

                            Vector3 vCardTempScal = objCardTemp.transform.localScale;

                            TweenScale tweenScaleTemp = TweenScale.Begin(objCardTemp,0.2f,vCardTempScal * 0.95f);
                            if(tweenScaleTemp!=null)
                            {
                                AudioManager.GetSingel().PlaySound("getcardget1", false);
                                tweenScaleTemp.from = vCardTempScal * 2.0f;
                                tweenScaleTemp.method = UITweener.Method.BounceOut;
                                tweenScaleTemp.onFinished  = delegate(UITweener tween1)
                                {
                                    GameObject objParticleRoot = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objParticle");
                                    GuiMgr.CreateParticle(ref objParticleRoot, "kapianyanhua");

                                    // Removing the entry here means the Count check below counts
                                    // only the cards still waiting.
                                    m_listData.Remove(data);

                                    TweenScale tweenTempScale2 = TweenScale.Begin(objCardTemp, 2.0f, vCardTempScal);
                                    if(tweenTempScale2!=null)
                                    {
                                        tweenTempScale2.method = UITweener.Method.Linear;
                                        if(m_listData.Count>0)
                                        {
                                            // With more cards waiting, this card moves to (-400,
                                            // -300) and shrinks to 0.3 over 0.5 s. The next card
                                            // then starts while this one slides down to y = -700
                                            // and is destroyed.
                                            tweenTempScale2.onFinished = delegate(UITweener tween2)
                                            {
                                                TweenPosition posCardTemp = TweenPosition.Begin(objCardTemp, 0.5f, new Vector3(-400,-300,10));
                                                posCardTemp.method = UITweener.Method.EaseOut;

                                                TweenScale tweenScaleTemp3 = TweenScale.Begin(objCardTemp, 0.5f, new Vector3(0.3f, 0.3f, 0.3f));
                                                if(tweenScaleTemp3!=null)
                                                {
                                                    tweenScaleTemp3.onFinished = delegate(UITweener tween3)
                                                    {
                                                        RunData();
                                                      
                                                        posCardTemp = TweenPosition.Begin(objCardTemp, 1.0f, new Vector3(-400,-700, 10));
                                                        posCardTemp.onFinished = delegate(UITweener tween4)
                                                        {
                                                            GameObject.DestroyObject(objCardTemp);
                                                        };
                                                    };
                                                }
                                                
                                            };
                                        }
                                        else
                                        {
                                            // For the last card, RunData reaches the empty-list
                                            // branch and the card stays on screen.
                                            RunData();
                                        }
                                    }
                                };

                            }
                        }
                        else
                        {
                            m_listData.Remove(data);
                            RunData();
                        }
                    }
                    else
                    {
                        m_listData.Remove(data);
                        RunData();
                    }
                }
                else
                {
                    // A card that can't be created is skipped so the rest of the queue still
                    // plays.
                    m_listData.Remove(data);
                    RunData();
                }
              
            }
        }
        else
        {
            // Runs once the queue is empty. It plays the closing particle and sound.
            GameObject objParticleRoot = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objParticle");
            GuiMgr.CreateParticle(ref objParticleRoot, "lightlinerotation");

            
            AudioManager.GetSingel().PlaySound("getcardsend", false);

            // The collider and label are turned on only now, so the player can click only after
            // every card has been shown.
            BoxCollider collider = this.gameObject.GetComponent<BoxCollider>();
            if(collider!=null)
            {
                collider.enabled = true;
            }

            GameObject objLabel = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "LabelForTypeOne");
            if(objLabel!=null)
            {
                objLabel.SetActive(true);
            }

        }
    }
    /// <summary>
    /// Only runs while the static instance is set. RunData starts when the background particle
    /// object is destroyed, not when Show returns.
    /// </summary>
    public void Show(AnimationPanelClose onClose)
    {
        if (m_bRun)
        {
            return;
        }
            
        if (g_Instance != null)
        {
            if(!m_bRun)
            {
                m_bRun = true;
            }

            m_onPanelClose = onClose;

            //播放背景光
            GameObject objParticleRoot = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objParticle");
            ParticleAutoDestory.OnParticleDestory callBack = delegate(GameObject objTemp)
            {
                RunData();
            };
            GuiMgr.CreateParticle(ref objParticleRoot, "getcardeffect_new",callBack);

            AudioManager.GetSingel().PlaySound("getcardstart", false);
        }        
    }
    /// <summary>
    /// Hides the particle root and the anchor panel, then clears the static instance so the next
    /// GetSingel creates a fresh panel.
    /// </summary>
    public void Release()
    {
        GameObject objParticleRoot = GuiMgr.GetSingel().GetPanelObj(this.gameObject, "objParticle");
        if (objParticleRoot != null)
        {
            objParticleRoot.SetActive(false);
        }
        GuiMgr.GetSingel().ShowPanelObj("AnimationGetCardAnchor", false,true);
        g_Instance = null; 
      
       
    }
    public void OnDestroy()
    {

    }
    /// <summary>
    /// The close callback is cleared after its call, so it fires at most once per Show.
    /// </summary>
    void OnPanelClick1()
    {
        if (m_onPanelClose != null)
        {
            m_onPanelClose();
            m_onPanelClose = null;
        }

        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        }

        Release();
    }
   
   
}
