/*
 * Runs a five-card good-luck reveal. GetSingel builds the panel and caches the main player's
 * good-luck system. ShowGoodLuck then fills CardItem1–CardItem5 with virtual cards from that
 * system's result array and starts a flip loop on each card. After the fifth card's loop, every
 * card slides to x=500 and then fans out 250 apart with its collider on. Picking a card swaps in
 * the main prize card, sends the others off screen and enlarges the chosen one, tracked through
 * currentIndex. OnClosePanel runs the callback, releases the system, hides the panel and clears
 * the singleton.
 */
using UnityEngine;
using System.Collections;

public class AnimationGoodLuckPanel : MonoBehaviour
{
    /// <summary>
    /// Parent of the CardItem1–CardItem5 slots. ShowGoodLuck sets it, and every later step that
    /// looks up a card by name reads it.
    /// </summary>
    GameObject m_objGoodLuckGrid = null;
    /// <summary>
    /// ShowGoodLuck only checks this for null; a missing bag system stops the panel from being
    /// filled.
    /// </summary>
    BagEntitySys m_bagEntitySys = null;
    /// <summary>
    /// OnClosePanel invokes this once, before the good-luck system is released.
    /// </summary>
    public AnimationPanelClose m_onPanelClose = null;
    /// <summary>
    /// Set only in GetSingel when the panel is first created; InitPrizePool and OnClickCardItem
    /// depend on it.
    /// </summary>
    GoodLuckEntitySys m_GoodLuckSys = null;
    /// <summary>
    /// OnClosePanel clears this, so the next GetSingel builds a fresh panel.
    /// </summary>
    static AnimationGoodLuckPanel g_Instance = null;

    /// <summary>
    /// Returns null when there is no main player or the anchor cannot be created. Otherwise the
    /// existing instance is reused, so the good-luck system is looked up only on first creation.
    /// </summary>
    public static AnimationGoodLuckPanel GetSingel()
    {
        if (g_Instance == null)
        {
            Entity mainPlayer=Global.GetMainPlayer();
            if (mainPlayer != null)
            {
                GameObject objGoodLuck = GuiMgr.GetSingel().CreatePanelObj("AnimationGoodLuckAnchor");
                if (objGoodLuck != null)
                {
                    g_Instance = GuiMgr.GetComponentOnParent<AnimationGoodLuckPanel>(objGoodLuck, "AnimationGoodLuckPanel");
                    objGoodLuck.SetActive(true);
                    g_Instance.m_GoodLuckSys = mainPlayer.GetSystem(EntitySystemType.EST_GOODLUCK) as GoodLuckEntitySys;
                }
            }
        }
        return g_Instance;
    }
 
    /// <summary>
    /// GetSingel must run first, since InitPrizePool reads m_GoodLuckSys. If the grid, bag system
    /// or callback is missing, the method returns without filling any cards.
    /// </summary>
    public void ShowGoodLuck(AnimationPanelClose callBack)
    {
        m_objGoodLuckGrid = GuiMgr.GetSingel().GetPanelObj(gameObject, "GoodLuckesGrid");
        m_bagEntitySys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        m_onPanelClose = callBack;

        if (m_objGoodLuckGrid == null || m_bagEntitySys == null || m_onPanelClose == null)
        {
            return;
        }
        InitPrizePool();
    }

    /// <summary>
    /// Hides the main background while this panel is up; OnClosePanel shows it again.
    /// </summary>
    void Start()
    {
        if (Global.GetMainPlayer() != null)
        {
            GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", false);
        }
    }

    /// <summary>
    /// Lets callers decide whether to open the panel without creating it. Returns false when there
    /// is no main player or no good-luck system.
    /// </summary>
    public static bool IsNeedShowPanel()
    {
        if (Global.GetMainPlayer() != null)
        {
            GoodLuckEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_GOODLUCK) as GoodLuckEntitySys;
            if (sys != null)
            {
                return sys.BoolShowGoodLuck();
            }
        }
        return false;
    }

    /// <summary>
    /// Zero-based index of the picked card, set by OnClickCardItem; it is -1 until a card is
    /// picked.
    /// </summary>
    int currentIndex = -1;
    private void InitPrizePool()
    {
        // Each early exit in this method enables the panel's own BoxCollider instead of showing
        // cards.
        if(m_GoodLuckSys.BoolShowGoodLuck() == false)
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
            return;
        }
        // Indices 0 to 4 are read, one per slot.
        int[] m_arrayLogoPrizes = m_GoodLuckSys.m_arrayGoodLuckResoult();
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (i + 1).ToString());
            if(obj == null)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                return;
            }

            eCardsType type = eCardsType.E_CARDS_NONE;
            // The card type is resolved from the prize id. An id with no known type stops the
            // filling, leaving the earlier slots filled.
            GuiMgr.GetSingel().GetCardsDataProperty(m_arrayLogoPrizes[i], ref type);
            if(type == eCardsType.E_CARDS_NONE)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                return;
            }
            Cards cardsValue = CardsManager.CreateVirtualCards(type, (uint)m_arrayLogoPrizes[i]);
            if (cardsValue == null)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                return;
            }

            GameObject cardsEntity = GuiMgr.GetSingel().CreateCardEntity(cardsValue);
            if (cardsEntity == null)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
                return;
            }
            cardsEntity.transform.parent = obj.transform;
            cardsEntity.transform.localScale = Vector3.one;
            cardsEntity.transform.localRotation = new Quaternion(0, 0, 0, 0);
            cardsEntity.transform.localPosition = Vector3.zero;
            // OnClickCardItem finds this child by the same name; for example, slot CardItem3 holds
            // CardPlayerEntity2.
            cardsEntity.name = "CardPlayerEntity" + i.ToString();

            // Each slot gets its own flip loop; the one on CardItem5 also triggers the regrouping.
            StartCoroutine(RotaCardItemCycle(obj));
        }
        // Lets the UIGrid lay out the filled slots again.
        m_objGoodLuckGrid.GetComponent<UIGrid>().repositionNow = true;
        return;
    }

    /// <summary>
    /// Slides all five slots to x=500 over 0.5 s. Only the fifth tween gets a finish handler, so a
    /// missing slot ends the method before the spread is scheduled.
    /// </summary>
    private void RestGridsApproach()
    {
        for (int i = 0; i < 5; i++)
        {
           GameObject cardItemApproach = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (i + 1).ToString());
            if(cardItemApproach == null)
            {
                return;
            }
            TweenPosition tween = TweenPosition.Begin(cardItemApproach, 0.5f, new Vector3(500,0,0));
            tween.method = UITweener.Method.EaseOut;
            if (i == 4)
            {
                tween.onFinished = (tween2)=>{
                    StartCoroutine(RestGridSpread());
                };
            }
        }
    }


    /// <summary>
    /// After 0.3 s, fans the slots out to x = 0, 250, 500, 750, 1000. It also enables each slot's
    /// collider, which is what makes the cards clickable.
    /// </summary>
    private IEnumerator RestGridSpread()
    {
        yield return new WaitForSeconds(0.3f);
            float xPoint = 0f;
            for (int i = 0; i < 5; i++)
            {
                GameObject cardItemSpread = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (i + 1).ToString());
                if (cardItemSpread == null)
                {
                    yield return null;
                }
                TweenPosition tweenSpread = TweenPosition.Begin(cardItemSpread, 0.5f, new Vector3(xPoint, 0, 0));
                tweenSpread.method = UITweener.Method.EaseOut;
                xPoint = xPoint + 250;
                cardItemSpread.GetComponent<BoxCollider>().enabled = true;
            }
    }


    /// <summary>
    /// With tagetPointY 0, clears the board around the picked card and plays its reveal. Any other
    /// value only turns the item to the 180 rotation.
    /// </summary>
    private IEnumerator RotaCardItem(GameObject item, int tagetPointY)
    {
        if (item == null)
        {
            yield return null;
        }
        else if(tagetPointY == 0)
        {
               for (int i = 0; i < 5; i++)
                    {
                        GameObject cardItem = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (i + 1).ToString());
                        if (cardItem != null)
                        {
                            TweenPosition twpo = null;
                            // Slots up to and including the picked one go left to x=-500, and the
                            // rest go right to x=1250. For example, currentIndex 2 sends slots 1–3
                            // left and slots 4–5 right. Their colliders are turned off, and each
                            // finished tween destroys its object.
                            if (i < currentIndex+1)
                            {
                                twpo = TweenPosition.Begin(cardItem, 0.5f, new Vector3(-500, 0, 0));
                                cardItem.GetComponent<BoxCollider>().enabled = false;
                            }

                            if (i >= currentIndex+1)
                            {
                                twpo = TweenPosition.Begin(cardItem, 0.5f, new Vector3(1250, 0, 0));
                                cardItem.GetComponent<BoxCollider>().enabled = false;
                            }
                            if(twpo != null)
                            {
                                twpo.onFinished = (tweener)=>
                                {
                                    if(tweener != null)
                                    {
                                        Destroy(tweener.gameObject);
                                    }
                                };
                            }
                        }
                    }
              // Lifts the picked item to y=700, z=-100 at its current x. When that finishes, the
              // item is reset to x=500 at 2.5 scale with particles and a sound, then shrinks to
              // 0.9 over 0.6 s. The panel collider is re-enabled as the item settles at 1.0.
              TweenPosition tw1 = TweenPosition.Begin(item, 0.5f, new Vector3(item.transform.localPosition.x, 700, -100));
              tw1.onFinished = (uit)=>{
                    item.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    // Adding 1 turns the zero-based currentIndex back into the slot number, so
                    // this lookup finds the picked slot.
                    GameObject temp = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (currentIndex + 1).ToString());
                    temp.GetComponent<BoxCollider>().enabled = false;
                    GameObject tempParticle = GuiMgr.GetSingel().GetPanelObj(temp, "Effect");
                    GuiMgr.CreateParticle(ref tempParticle, "edgelighteffects", null);
                    GuiMgr.CreateParticle(ref temp, "kapianyanhua", null);
                    item.transform.localScale = new Vector3(2.5f, 2.5f, 1);
                    AudioManager.GetSingel().PlaySound("getcardget1", false);

                    item.transform.localPosition = new Vector3(500, 0, item.transform.localPosition.z);
                    TweenScale scale = TweenScale.Begin(item, 0.6f, new Vector3(0.9f, 0.9f, 1f));
                    scale.onFinished = (fini)=>{
                        gameObject.GetComponent<BoxCollider>().enabled = true;
                        TweenScale.Begin(item, 0.2f, new Vector3(1.0f, 1.0f, 1f));
                    };
              };
        }
        else
        {
            item.transform.localRotation = new Quaternion(0, 180f, 0, 0);
        }
    }

    /// <summary>
    /// Uses the same currentIndex split: slots up to the picked one go to x=-500 and the rest to
    /// x=5000. Slot currentIndex+1 then gets particles and moves to x=500, and the panel collider
    /// is re-enabled when it arrives.
    /// </summary>
    public void OnScaleFinished(UITweener tween)
    {
        for(int i=0;i<5;i++)
        {
            GameObject obj = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (i+1).ToString());
            if(obj != null)
            {
                if (i < currentIndex + 1)
                    TweenPosition.Begin(obj, 0.2f, new Vector3(-500, 0, 0));
                if (i >= currentIndex + 1)
                    TweenPosition.Begin(obj, 0.2f, new Vector3(5000, 0, 0));
            }
        }
        GameObject nextItem = GuiMgr.GetSingel().GetPanelObj(m_objGoodLuckGrid, "CardItem" + (currentIndex+1).ToString());
        GuiMgr.CreateParticle(ref nextItem, "lightlinerotation", null);
        GuiMgr.CreateParticle(ref nextItem, "kapianyanhua", null);
        TweenPosition nextTween = TweenPosition.Begin(nextItem, 0.2f, new Vector3(500, 0, 0));
        nextTween.onFinished = (tweener)=>{
            gameObject.GetComponent<BoxCollider>().enabled = true;
        };

    }

    //让卡牌循环起来
    private IEnumerator RotaCardItemCycle(GameObject item)
    {
        if (item == null)
        {
            yield return null;
        }
        else
        {
            // Waits 1.5 s, then squeezes the card's x scale to 0.7, 0.4 and 0.1 in 0.08 s steps to
            // fake a flip. At the thinnest point, scale and rotation reset and the card widens
            // slowly over 1.5 s. It is then squeezed again and ends turned to the 180 rotation,
            // with its Sprite child turned the same way.
            yield return new WaitForSeconds(1.5f);
            TweenScale scal1 = TweenScale.Begin(item, 0.08f, new Vector3(0.7f, 1f, 1f));
            scal1.onFinished = (uitw1)=>{
                TweenScale scal2 = TweenScale.Begin(item, 0.08f, new Vector3(0.4f, 1f, 1f));
                scal2.onFinished = (uitw2)=>{
                    TweenScale scal3 = TweenScale.Begin(item, 0.08f, new Vector3(0.1f, 1f, 1f));
                    scal3.onFinished = (itw3)=>{
                        item.transform.localScale = new Vector3(1f, 1f, 1f);
                     item.transform.localRotation = new Quaternion(0, 0, 0, 0);
                     GameObject sprGameObj = GuiMgr.GetSingel().GetPanelObj(itw3.gameObject, "Sprite");
                     if(sprGameObj != null)
                     {
                        sprGameObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
                     }
                     TweenScale scal4 = TweenScale.Begin(item, 1.5f, new Vector3(0.7f, 1f, 1f));
                            scal4.onFinished = (uitw4)=>{
                                TweenScale scal5 = TweenScale.Begin(item, 0.08f, new Vector3(0.4f, 1f, 1f));
                                scal5.onFinished = (uitw5)=>{
                                    TweenScale scal6 = TweenScale.Begin(item, 0.08f, new Vector3(0.1f, 1f, 1f));
                                    scal6.onFinished = (uitw6)=>{
                                        item.transform.localRotation = new Quaternion(0, 180f, 0, 0);
                                        TweenScale scal7 = TweenScale.Begin(item, 0.08f, new Vector3(1, 1f, 1f));
                                        GameObject sprGameObj2 = GuiMgr.GetSingel().GetPanelObj(uitw6.gameObject, "Sprite");
                                        if (sprGameObj2 != null)
                                        {
                                            sprGameObj2.transform.localRotation = new Quaternion(0, 180f, 0, 0);
                                        }
                                    };
                                };
                           };
                    };
                };
            };
            // The tween chain runs on its own, so this check comes right after the first wait.
            // Only CardItem5 waits another 1.5 s and starts the regroup, about 3 s after the loops
            // began.
            if (item.name.Contains("5"))
            {
                yield return new WaitForSeconds(1.5f);
                RestGridsApproach();
            }
        }
    }

    //翻牌处理
    private void OnClickCardItem(GameObject obj)
    {
        // Slot names map to indices by stripping the prefix; for example, CardItem3 becomes 2.
        currentIndex = int.Parse(obj.name.Replace("CardItem", string.Empty)) - 1;
        if (currentIndex < 0 || currentIndex > 5)
        {
            return;
        }
        GameObject player = GuiMgr.GetSingel().GetPanelObj(obj, "CardPlayerEntity" + currentIndex.ToString());
        if (player == null)
        {
            return;
        }
        // Replaces the placeholder card with a player card built from the main prize id, under the
        // same child name.
        Destroy(player);
        Cards cardsValue = CardsManager.CreateVirtualCards(eCardsType.E_CARDS_PLAYER, (uint)m_GoodLuckSys.GetMainPrize());
        if (cardsValue == null)
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
            return;
        }
        GameObject cardsEntity = GuiMgr.GetSingel().CreateCardEntity(cardsValue);
        if (cardsEntity == null)
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
            return;
        }
        cardsEntity.transform.parent = obj.transform;
        cardsEntity.transform.localScale = Vector3.one;
        cardsEntity.transform.localRotation = new Quaternion(0, 0, 0, 0);
        cardsEntity.transform.localPosition = Vector3.zero;
        cardsEntity.name = "CardPlayerEntity" + currentIndex.ToString();

        // Resets the slot's Sprite child to the zero rotation before the reveal starts.
        GameObject sprGameObj = GuiMgr.GetSingel().GetPanelObj(obj, "Sprite");
        if(sprGameObj != null)
        {
            sprGameObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }

        StartCoroutine(RotaCardItem(obj, 0));
    }

    /// <summary>
    /// Acts only while an instance is registered. The callback runs before the system is released;
    /// then the anchor is hidden and the singleton cleared, so GetSingel recreates the panel.
    /// </summary>
    private void OnClosePanel(GameObject obj)
    {
        if (g_Instance != null)
        {
            if (m_onPanelClose != null)
            {
                m_onPanelClose();
            }
          
            if (m_GoodLuckSys != null)
            {
                m_GoodLuckSys.Release();
            }
            GuiMgr.GetSingel().ShowPanelObj("AnimationGoodLuckAnchor", false, true);
            g_Instance = null;
            if (Global.GetMainPlayer() != null)
            {
                GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
            }
        }
    }

    void Update()
    {
    }
}
