/*
 * Runs a step-by-step guide driven by rows of the guide table and by game events. InitData parses
 * each row into a node with open events, tasks, close events and close tasks, then asks the server
 * for the current root id. The reply callback stores that id and calls SetFollowEvent, which drops
 * nodes belonging to earlier roots and subscribes the head node's open events. A matching open
 * event calls the head node's tasks by name on the guide anchor panel and subscribes its close
 * events; a matching close event runs the close tasks and removes the node. Removing a node sets a
 * flag, and OnTimer then sets up the next node on the following tick, so element 0 of the list is
 * the current step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;//列表
using System.Reflection; // 反射

public class NoviceGuideEntitySys : BaseSystem
{

    /// <summary>
    /// Guide steps in the order the table dictionary yields them, with index 0 as the current step;
    /// SetFollowEvent may leave null entries, and the open and close handlers read only element 0.
    /// </summary>
    private List<tagNoviceGuideNode> m_ListGuideNodes = null;

    /// <summary>
    /// Root id from the server; -1 means no reply has set it yet, and only a reply arriving while
    /// it is still -1 assigns it. SetFollowEvent drops nodes whose ownRoot is below it.
    /// </summary>
    private int m_intCurrentRootId = -1;

    /// <summary>
    /// While true, SetFollowEvent keeps the first passing node even when its curNode is 0, and
    /// keeping a node clears the flag. It is set when the first root id is anything but 1, and
    /// cleared when a node finishes.
    /// </summary>
    private bool m_bShouldInvokeZero = false;

    /// <summary>
    /// Panel that receives task calls by name; InvokeMethodByName shows and caches it on first use.
    /// </summary>
    private NoviceGuideAnchorPanel m_objPanel = null;

    /// <summary>
    /// Set when the head node finishes; the next unlocked OnTimer tick calls SetFollowEvent to set
    /// up the new head node and then clears it.
    /// </summary>
    private bool m_bShouldRestFollowEvent = false;

    /// <summary>
    /// Set to true only by a first root id reply of at least 1 while the node list exists; read
    /// through itfActive.
    /// </summary>
    private bool m_bActive = false;

    public bool itfActive
    {
        get { return m_bActive; }
    }

    /// <summary>
    /// Returns the guid of the current step, or 0 when the list is missing or empty or its head is
    /// null.
    /// </summary>
    public int GetAvtiveId()
    {
        if(m_ListGuideNodes != null && m_ListGuideNodes.Count>0 && m_ListGuideNodes[0] != null )
        {
            return  m_ListGuideNodes[0].guid;
        }
        return 0;
    }

    /// <summary>
    /// When true, OnTimer returns at once, so a pending advance to the next node and any stored
    /// event replays wait until it is cleared.
    /// </summary>
    public bool m_bShouldLockGuide = false;

    /// <summary>
    /// Builds the node list only on the first call; later calls keep the list as it stands,
    /// including nodes already removed. Each call clears m_bEnterGame and sends a new root id
    /// request, and the reply sets the flag again.
    /// </summary>
    public override bool InitData(UInt32 uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);

        this.m_bEnterGame = false;

        if (m_ListGuideNodes == null)
        {
            m_ListGuideNodes = new List<tagNoviceGuideNode>();
            //数据解析
            Dictionary<int, Property> propertyDic = DataManager.GetSingel().itfNoviceGuidePropertyLoader.GetDictionary();
            // Each table row becomes one node: guid, ownRoot and curNode are read as ints, and
            // each of the four string columns below is optional, with the matching node field not
            // assigned when the column is empty.
            foreach (KeyValuePair<int, Property> kp in propertyDic)
            {
                Property pProperty = kp.Value;
                tagNoviceGuideNode node = new tagNoviceGuideNode();
                node.guid = pProperty.ToInt((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_GUID);//引导ID
                node.ownRoot = pProperty.ToInt((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_ROOT);//所属引导
                node.curNode = pProperty.ToInt((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_NODE);//引导ID
                //打开事件
                string strOpenEvents = pProperty.ToString((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_OPEN_EVENT);//开启事件
                if (!string.IsNullOrEmpty(strOpenEvents))//事件不为null就填充对象
                {
                    // Open events are "&"-separated entries of the form type:id or type:id:name.
                    // For example "GUI:GUI_EVENT_CLICK:BtnOk" becomes EVENT_TYPE_GUI, the
                    // click id, and the widget name "BtnOk".
                    string[] openEvents = strOpenEvents.Split(new string[] { ("&") }, StringSplitOptions.None);
                    if (openEvents.Length <= 0) return false;

                    List<tagEventEntity> listOpenEvents = new List<tagEventEntity>();
                    foreach (string str in openEvents)
                    {
                        // Each entry needs at least one colon, because the id is read from the
                        // second part.
                        string[] arrEvents = str.Split(new string[] { (":") }, StringSplitOptions.None);
                        string eventType = arrEvents[0];
                        string eventId = arrEvents[1];

                        tagEventEntity entiry = new tagEventEntity();
                        //判断事件是否合法
                        eventType = "EVENT_TYPE_" + eventType;
                        if (Enum.IsDefined(typeof(eEventType), eventType))
                        {
                            object objEnum = Enum.Parse(typeof(eEventType), eventType);
                            // Unboxing to Byte before the cast requires these enums to be
                            // byte-backed; the ids are stored as bytes and later compared with
                            // tagBaseEvent.nEventId.
                            eEventType typeEnum = (eEventType)(System.Byte)objEnum;
                            entiry.evnetType = typeEnum;
                            switch (entiry.evnetType)
                            {
                                case eEventType.EVENT_TYPE_GLOBAL:
                                    {
                                        if (Enum.IsDefined(typeof(eGlobalEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eGlobalEvent), eventId);
                                            eGlobalEvent globalEvent = (eGlobalEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)globalEvent;
                                        }
                                        break;
                                    }
                                case eEventType.EVENT_TYPE_ENTITY:
                                    {
                                        if (Enum.IsDefined(typeof(eEntityEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eEntityEvent), eventId);
                                            eEntityEvent entityEvent = (eEntityEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)entityEvent;
                                        }
                                        break;
                                    }
                                case eEventType.EVENT_TYPE_GUI:
                                    {
                                        if (Enum.IsDefined(typeof(eGuiEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eGuiEvent), eventId);
                                            eGuiEvent guiEvent = (eGuiEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)guiEvent;
                                        }
                                        break;
                                    }
                            }
                        }
                        // A third part becomes openPanelName, which later narrows the match.
                        // Depending on the event received, it is a widget or panel name, a widget
                        // type parsed as an int, a level, or an nRunSid.
                        if (arrEvents.Length == 3)
                        {
                            entiry.openPanelName = arrEvents[2];
                        }
                        listOpenEvents.Add(entiry);
                    }
                    node.openEvents = listOpenEvents;
                }

                //task引导任务
                string strGuideTasks = pProperty.ToString((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_OPEN_TASK);
                if (!string.IsNullOrEmpty(strGuideTasks))
                {
                    // Tasks are ";"-separated calls of the form Name(arg,arg), and empty entries,
                    // such as after a trailing ";", are skipped. For "Show(1,2)" the name is
                    // "Show" and the parameters are the strings "1" and "2".
                    string[] arrTask = strGuideTasks.Split(new string[] { (";") }, StringSplitOptions.None);
                    if (arrTask.Length <= 0) return false;

                    List<tagPassiveMethod> listTask = new List<tagPassiveMethod>();

                    foreach (string str in arrTask)
                    {
                        if (string.IsNullOrEmpty(str))
                            continue;
                        // Each entry must contain "(", because the argument list is read from the
                        // text after it; every ")" is then stripped from that text.
                        string[] arrMethonFun = str.Split(new string[] { ("(") }, StringSplitOptions.None);
                        tagPassiveMethod method = new tagPassiveMethod();
                        method.methodName = arrMethonFun[0];
                        string parameteStr = arrMethonFun[1];
                        parameteStr = parameteStr.Replace(")", string.Empty);
                        //传参
                        if (!string.IsNullOrEmpty(parameteStr))
                        {
                            string[] strP = parameteStr.Split(",".ToCharArray());
                            if (strP.Length > 0)
                            {
                                object[] objP = new object[strP.Length];
                                for (int k = 0; k < strP.Length; k++)
                                {
                                    objP[k] = strP[k];
                                }
                                method.parameteies = objP;
                            }
                        }
                        listTask.Add(method);
                    }
                    node.task = listTask;
                }

                //closeEvents 关闭事件
                string strCloseEvents = pProperty.ToString((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_CLOSE_EVENT);//关闭事件
                if (!string.IsNullOrEmpty(strCloseEvents))//事件不为null就填充对象
                {
                    // Close events use the same "&"-separated type:id[:name] format as open events
                    // and are parsed the same way.
                    string[] openEvents = strCloseEvents.Split(new string[] { ("&") }, StringSplitOptions.None);
                    if (openEvents.Length <= 0) return false;

                    List<tagEventEntity> listOpenEvents = new List<tagEventEntity>();
                    foreach (string str in openEvents)
                    {
                        string[] arrEvents = str.Split(new string[] { (":") }, StringSplitOptions.None);
                        string eventType = arrEvents[0];
                        string eventId = arrEvents[1];

                        tagEventEntity entiry = new tagEventEntity();
                        //判断事件是否合法
                        eventType = "EVENT_TYPE_" + eventType;
                        if (Enum.IsDefined(typeof(eEventType), eventType))
                        {
                            object objEnum = Enum.Parse(typeof(eEventType), eventType);
                            eEventType typeEnum = (eEventType)(System.Byte)objEnum;
                            entiry.evnetType = typeEnum;
                            switch (entiry.evnetType)
                            {
                                case eEventType.EVENT_TYPE_GLOBAL:
                                    {
                                        if (Enum.IsDefined(typeof(eGlobalEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eGlobalEvent), eventId);
                                            eGlobalEvent globalEvent = (eGlobalEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)globalEvent;
                                        }
                                        break;
                                    }
                                case eEventType.EVENT_TYPE_ENTITY:
                                    {
                                        if (Enum.IsDefined(typeof(eEntityEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eEntityEvent), eventId);
                                            eEntityEvent entityEvent = (eEntityEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)entityEvent;
                                        }
                                        break;
                                    }
                                case eEventType.EVENT_TYPE_GUI:
                                    {
                                        if (Enum.IsDefined(typeof(eGuiEvent), eventId))
                                        {
                                            object objEnumEvent = Enum.Parse(typeof(eGuiEvent), eventId);
                                            eGuiEvent guiEvent = (eGuiEvent)(System.Byte)objEnumEvent;
                                            entiry.eventId = (System.Byte)guiEvent;
                                        }
                                        break;
                                    }
                            }
                        }
                        if (arrEvents.Length == 3)
                        {
                            entiry.openPanelName = arrEvents[2];
                        }
                        listOpenEvents.Add(entiry);
                    }
                    node.closeEvents = listOpenEvents;
                }

                //closeTask关闭交互
                string strCloseTasks = pProperty.ToString((uint)eNoviceGuideDataProperty.NOVICE_GUIDE_CLOSE_TASK);
                if (!string.IsNullOrEmpty(strCloseTasks))
                {
                    // Close tasks use the same Name(args) format as the open tasks; the arguments
                    // are split on a "," string rather than a char array, with the same result.
                    string[] arrCloseTask = strCloseTasks.Split(new string[] { (";") }, StringSplitOptions.None);
                    if (arrCloseTask.Length <= 0) return false;

                    List<tagPassiveMethod> listCloseTask = new List<tagPassiveMethod>();


                    foreach (string str in arrCloseTask)
                    {
                        if (string.IsNullOrEmpty(str))
                            continue;
                        string[] arrMethonFun = str.Split(new string[] { ("(") }, StringSplitOptions.None);
                        tagPassiveMethod method = new tagPassiveMethod();
                        method.methodName = arrMethonFun[0];
                        string parameteStr = arrMethonFun[1];
                        parameteStr = parameteStr.Replace(")", string.Empty);
                        //传参
                        if (!string.IsNullOrEmpty(parameteStr))
                        {
                            string[] strP = parameteStr.Split(new string[] { ("," )}, StringSplitOptions.None);
                            if (strP.Length > 0)
                            {
                                object[] objP = new object[strP.Length];
                                for (int k = 0; k < strP.Length; k++)
                                {
                                    objP[k] = strP[k];
                                }
                                method.parameteies = objP;
                            }
                        }
                        listCloseTask.Add(method);
                    }
                    node.closeTask = listCloseTask;
                }
                // Every row is added, even one with no events or tasks.
                m_ListGuideNodes.Add(node);
                 
            }
        }
        // The node list must exist before this request, because the reply calls SetFollowEvent on
        // it.
        GetCurRootId();
        return true;
    }
   
    //根据方法名调用引导面板中的指定方法
    private void InvokeMethodByName(tagPassiveMethod methodEntity)
    {
        // The panel is shown and looked up on the first task call. If the component is not found,
        // the call is dropped and the lookup is tried again on the next call.
        if (m_objPanel == null)
        {
            GameObject guideGameObj = GuiMgr.GetSingel().ShowPanelObj("NoviceGuideAnchor", true);
            m_objPanel = GuiMgr.GetComponentOnParent<NoviceGuideAnchorPanel>(guideGameObj, "NoviceGuidePanel");
        }
        if (m_objPanel == null)
            return;

        string methonName = methodEntity.methodName;

        // GetMethod(string) finds only public methods and throws AmbiguousMatchException if the
        // panel has overloads of that name; an unknown name is skipped without a message.
        MethodInfo ptrMethodInfo = m_objPanel.GetType().GetMethod(methonName);

        if (ptrMethodInfo != null)
        {
            // Calls are dropped while the panel's own GameObject is inactive, and a task dropped
            // this way is not run again later.
            if (m_objPanel.gameObject.activeSelf)
            {
                ptrMethodInfo.Invoke(m_objPanel, methodEntity.parameteies);
            }
           
        }
    }

    //设置当前引导事件
    private void SetFollowEvent()
    {
        // Prunes the list and wires up events for the head node. It must run after the root id is
        // known, because it compares each node's ownRoot with m_intCurrentRootId.
        if (m_ListGuideNodes == null) return;

        if (m_ListGuideNodes.Count == 0) return;

        int index = 0;
        // A node is nulled when its ownRoot is below the root id, or when its curNode is 0 and
        // m_bShouldInvokeZero is off; a node that passes clears that flag. With root id 3, a node
        // with ownRoot 2 is dropped, and a node with ownRoot 3 and curNode 0 is kept only while
        // the flag is on.
        foreach (tagNoviceGuideNode model in m_ListGuideNodes)
        {
            if (model == null)
                continue;
            //比较前置引导状态
            if (model.ownRoot < m_intCurrentRootId)
            {
                m_ListGuideNodes[index] = null;
            }//后置引导ID
            else if (!m_bShouldInvokeZero && model.curNode == 0)
            {
                m_ListGuideNodes[index] = null;
            }
            else
            {
                m_bShouldInvokeZero = false;
            }

            index++;
        }
        m_ListGuideNodes.TrimExcess();
        // Leading null entries are removed until a non-null head is found or one element is left;
        // if that last element is null, nothing is subscribed.
        tagNoviceGuideNode currentNode = m_ListGuideNodes[0];
        while (currentNode == null &&m_ListGuideNodes.Count >1)
        {
            m_ListGuideNodes.RemoveAt(0);

            currentNode = m_ListGuideNodes[0];
        }
        
        if (currentNode == null) 
            return; 
        // A node without open events starts at once: its tasks run now and its close events are
        // subscribed, so CloseGuideEvent is the next handler for it.
        if(currentNode.openEvents == null)
        {
            foreach (tagPassiveMethod task in currentNode.task)
            {
                InvokeMethodByName(task);
            }

            if (currentNode.closeEvents != null)
            {
                foreach (tagEventEntity ptrEvnetId in currentNode.closeEvents)
                {
                    switch (ptrEvnetId.evnetType)
                    {
                        // Each event type is registered on its own service: entity events on the
                        // main player's eventSrv, global events on the Global singleton's, and GUI
                        // events on GuiMgr's. The unsubscribe code in the handlers uses the same
                        // mapping and must stay in step with it.
                        case eEventType.EVENT_TYPE_ENTITY:
                            {
                                Global.GetMainPlayer().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GLOBAL:
                            {
                                Global.GetSingel().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GUI:
                            {
                                GuiMgr.GetSingel().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                break;
                            }
                    }
                }
            }
        }
        else if(Global.GetMainPlayer() !=null)
        {
            foreach (tagEventEntity ptrEvent in currentNode.openEvents)
            {
                switch (ptrEvent.evnetType)
                {
                    case eEventType.EVENT_TYPE_ENTITY:
                        {
                            Global.GetMainPlayer().eventSrv.SubscribeEvent(ptrEvent.eventId, OpenGuideEvent);
                            break;
                        }
                    case eEventType.EVENT_TYPE_GLOBAL:
                        {
                            Global.GetSingel().eventSrv.SubscribeEvent(ptrEvent.eventId, OpenGuideEvent);
                            break;
                        }
                    case eEventType.EVENT_TYPE_GUI:
                        {
                            GuiMgr.GetSingel().eventSrv.SubscribeEvent(ptrEvent.eventId, OpenGuideEvent);
                            break;
                        }
                }
            }
        }
        
    }

    //执行打开引导事件
    private void OpenGuideEvent(tagBaseEvent baseEvent)
    {
        // Shared handler for every subscribed open event. It does nothing once the list is empty
        // and otherwise checks the event against the head node.
        if (m_ListGuideNodes.Count <= 0)
            return;
        OpenGuideEventLate(baseEvent);
    }

    //执行打开引导事件(LATE)
    private void OpenGuideEventLate(tagBaseEvent baseEvent)
    {
        // Checks the event against each open-event entry of the head node in order; the first
        // entry whose id matches runs the tasks and stops the search. OnTimer also calls this to
        // replay an event stored on the node.
        tagNoviceGuideNode currentNode = m_ListGuideNodes[0];
        if (currentNode == null) return;
       
        foreach (tagEventEntity ptrEvent in currentNode.openEvents )
        {
           
            // An entry with a qualifier first checks the event's own fields, and the event kind
            // decides what a mismatch does, as below. Global events other than panel-show and
            // close-widget pass this check unchanged.
            if (!string.IsNullOrEmpty(ptrEvent.openPanelName))
            {
                //筛选 Event panelName
                if (baseEvent.enumType == typeof(eGuiEvent))
                {
                    int enumEvent = baseEvent.nEventId ;
                    eGuiEvent Eventtype = (eGuiEvent)(System.Byte)enumEvent;
                    if (Eventtype == eGuiEvent.GUI_EVENT_CLICK)
                    {
                        tagGuiClickEvent guiEvent = (tagGuiClickEvent)baseEvent;
                        // A click or init event must come from the widget named by the qualifier;
                        // a different name ends the whole check without trying later entries.
                        if (guiEvent != null && guiEvent.strWidgetName.CompareTo(ptrEvent.openPanelName) != 0)
                        {
                            return;
                        }

                    }
                    else if (Eventtype == eGuiEvent.GUI_EVENT_INIT_BEGIN || Eventtype == eGuiEvent.GUI_EVENT_INIT_END)
                    {
                        tagGuiInitEvent guiEvent = (tagGuiInitEvent)baseEvent;
                        if (guiEvent != null && guiEvent.strWidgetName.CompareTo(ptrEvent.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                }
                else if (baseEvent.enumType == typeof(eGlobalEvent))
                {
                    // A panel-show event must name the qualifier's panel. When it differs, only
                    // this entry is skipped and later entries are still tried.
                    if (baseEvent.nEventId == (int)eGlobalEvent.GLOBAL_EVENT_PANEL_SHOW)
                    {
                        tagGlobalPanelEvent globalEvent = (tagGlobalPanelEvent)baseEvent;
                        if (globalEvent != null && globalEvent.strPanelName.CompareTo(ptrEvent.openPanelName) != 0)
                        {
                            continue;
                        }
                    }
                    if (baseEvent.nEventId == (int)eGlobalEvent.GLOBAL_EVENT_CLOSE_WIDGET)
                    {
                        tagGlobalGuideWidgetCloseEvent openPanelEvent = (tagGlobalGuideWidgetCloseEvent)baseEvent;
                        if (openPanelEvent != null)
                        {
                            int openId = -1;
                            // The qualifier is parsed as an int widget type; text that is not a
                            // number leaves openId at 0 after TryParse, not -1.
                            int.TryParse(ptrEvent.openPanelName, out openId);
                            if (openPanelEvent.widgetType != openId)
                            {
                                continue;
                            }
                        }
                    }
                }
                else if (baseEvent.enumType == typeof(eEntityEvent))
                {
                    int enumEvent = baseEvent.nEventId;
                    eEntityEvent Eventtype = (eEntityEvent)(System.Byte)enumEvent;
                    // Level-up and football-road events compare the level or nRunSid as text with
                    // the qualifier, and a mismatch ends the whole check. For a qualifier of "10",
                    // only level 10 matches; "010" never does.
                    if (Eventtype == eEntityEvent.ENTITY_EVENT_LVL_UP_FINISH)
                    {
                        tagEntityLevUpFinishEvent levUpEvent = (tagEntityLevUpFinishEvent)baseEvent;
                        if (levUpEvent != null && levUpEvent.curentLVL.ToString().CompareTo(ptrEvent.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                    else if (Eventtype == eEntityEvent.ENTITY_EVENT_FOOTBALLROAD_FINISH )
                    {

                        tagEntityFootballRoadFinishEvent levUpEvent = (tagEntityFootballRoadFinishEvent)baseEvent;
                        if (levUpEvent != null && levUpEvent.nRunSid.ToString().CompareTo(ptrEvent.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                }
            }


            // Only the numeric id is compared here, not the event type, so entries of different
            // types with the same byte id match the same event.
            if (baseEvent.nEventId == ptrEvent.eventId)
            {
                //探索班子调用参数
                foreach (tagPassiveMethod model in currentNode.task)
                {
                    // Two task names take their arguments from the event instead of the table.
                    // ShowTeamChangeValue gets attack, organize and defend from a team-change
                    // event, and ShowBabyChangeValue gets the int destProperty and newVal from a
                    // baby-change event. These values overwrite the task's stored parameteies, so
                    // a later call of the same task reuses them.
                    if ("ShowTeamChangeValue".CompareTo(model.methodName) == 0)
                    {
                        int enumEvent = baseEvent.nEventId;
                        eEntityEvent Eventtype = (eEntityEvent)(System.Byte)enumEvent;
                        if (Eventtype == eEntityEvent.ENTITY_EVENT_TEAM_CHANGE)
                        {
                            tagEntityTeamChangeEvent levUpEvent = (tagEntityTeamChangeEvent)baseEvent;
                            if (levUpEvent == null)
                            {
                                // continue skips InvokeMethodByName for this task only; the
                                // remaining tasks still run.
                                continue;
                            }
                            model.parameteies = new object[3] { levUpEvent.attack, levUpEvent.organize, levUpEvent.defend };
                        }
                    }
                    if ("ShowBabyChangeValue".CompareTo(model.methodName) == 0)
                    {
                        int enumEvent = baseEvent.nEventId;
                        eEntityEvent Eventtype = (eEntityEvent)(System.Byte)enumEvent;
                        if (Eventtype == eEntityEvent.ENTITY_EVENT_BABY_CHANGE)
                        {
                            tagEntityBabyChangeEvent levUpEvent = (tagEntityBabyChangeEvent)baseEvent;
                            if (levUpEvent == null)
                            {
                                continue;
                            }
                            model.parameteies = new object[2] { (int)levUpEvent.destProperty, levUpEvent.newVal };
                        }
                    }

                    InvokeMethodByName(model);
                }

                // Once the open step fires, all of the node's open subscriptions are removed so
                // the node cannot start a second time.
                foreach (tagEventEntity ptrEvnetId in currentNode.openEvents)
                {
                    switch (ptrEvnetId.evnetType)
                    {
                        case eEventType.EVENT_TYPE_ENTITY:
                            {
                                Global.GetMainPlayer().eventSrv.UnSubscribeEvent(ptrEvnetId.eventId, OpenGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GLOBAL:
                            {
                                Global.GetSingel().eventSrv.UnSubscribeEvent(ptrEvnetId.eventId, OpenGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GUI:
                            {
                                GuiMgr.GetSingel().eventSrv.UnSubscribeEvent(ptrEvnetId.eventId, OpenGuideEvent);
                                break;
                            }
                    }
                }
                // With close events, the node stays at the head and waits for CloseGuideEvent.
                // Without them it is removed now, and the next node is set up on the next OnTimer
                // tick.
                if (currentNode.closeEvents != null)
                {
                    foreach (tagEventEntity ptrEvnetId in currentNode.closeEvents)
                    {
                        switch (ptrEvnetId.evnetType)
                        {
                            case eEventType.EVENT_TYPE_ENTITY:
                                {
                                    Global.GetMainPlayer().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                    break;
                                }
                            case eEventType.EVENT_TYPE_GLOBAL:
                                {
                                    Global.GetSingel().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                    break;
                                }
                            case eEventType.EVENT_TYPE_GUI:
                                {
                                    GuiMgr.GetSingel().eventSrv.SubscribeEvent(ptrEvnetId.eventId, CloseGuideEvent);
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    m_bShouldInvokeZero = false;
                    m_ListGuideNodes.Remove(currentNode);
                    m_bShouldRestFollowEvent = true;
                }

                // The loop ends at the first matching entry, so the list is not read again after
                // the node has been removed.
                break;
            }
        }
    }

    //执行关闭引导事件
    private void CloseGuideEvent(tagBaseEvent baseEvent)
    {
        // Shared handler for every subscribed close event; it does nothing once the list is empty.
        if (m_ListGuideNodes.Count <= 0)
            return;
        CloseGuideEventLate(baseEvent);
    }

    //执行关闭引导事件(LATE)
    private void CloseGuideEventLate(tagBaseEvent baseEvent)
    {
        // Mirrors OpenGuideEventLate for the head node's close events and close tasks, and removes
        // the node on a match. The head node must have close events here, because they are
        // iterated without a null check. It is called from CloseGuideEvent, or from OnTimer to
        // replay a stored event.
        tagNoviceGuideNode currentNode = m_ListGuideNodes[0];
        if (currentNode == null) return;
        foreach (tagEventEntity ptrEvnetId in currentNode.closeEvents)
        {
            // Unlike the open path, entity events are not filtered by the qualifier here, and any
            // global event other than a widget close is read as a panel event.
            if (!string.IsNullOrEmpty(ptrEvnetId.openPanelName))
            {
                if (baseEvent.enumType == typeof(eGuiEvent))
                {
                    int enumEvent = baseEvent.nEventId;
                    eGuiEvent Eventtype = (eGuiEvent)(System.Byte)enumEvent;
                    if (Eventtype == eGuiEvent.GUI_EVENT_CLICK)
                    {
                        tagGuiClickEvent guiEvent = (tagGuiClickEvent)baseEvent;
                        if (guiEvent != null && guiEvent.strWidgetName.CompareTo(ptrEvnetId.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                    else if (Eventtype == eGuiEvent.GUI_EVENT_INIT_BEGIN || Eventtype == eGuiEvent.GUI_EVENT_INIT_END)
                    {
                        tagGuiInitEvent guiEvent = (tagGuiInitEvent)baseEvent;
                        if (guiEvent != null && guiEvent.strWidgetName.CompareTo(ptrEvnetId.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                }
                else if (baseEvent.enumType == typeof(eGlobalEvent))
                {
                    // Widget-close events are filtered by widget type and the other global events
                    // by panel name. A mismatch stops the check.
                    if (baseEvent.nEventId != (int)eGlobalEvent.GLOBAL_EVENT_CLOSE_WIDGET)
                    {
                        tagGlobalPanelEvent globalEvent = (tagGlobalPanelEvent)baseEvent;
                        if (globalEvent != null && globalEvent.strPanelName.CompareTo(ptrEvnetId.openPanelName) != 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        tagGlobalGuideWidgetCloseEvent closeWidgetEvent = (tagGlobalGuideWidgetCloseEvent)baseEvent;
                        if (closeWidgetEvent != null)
                        {
                            int closeId = -1;
                            // As in the open path, a non-numeric qualifier parses to 0.
                            int.TryParse(ptrEvnetId.openPanelName, out closeId);
                            if (closeWidgetEvent.widgetType != closeId)
                            {
                                return;
                            }
                        }
                    }
                }
            }

            if (baseEvent.nEventId == ptrEvnetId.eventId)
            {
                //探索班子调用参数
                foreach (tagPassiveMethod model in currentNode.closeTask)
                {
                    if ("ShowTeamChangeValue".CompareTo(model.methodName) == 0)
                    {
                        int enumEvent = baseEvent.nEventId;
                        eEntityEvent Eventtype = (eEntityEvent)(System.Byte)enumEvent;
                        if (Eventtype == eEntityEvent.ENTITY_EVENT_TEAM_CHANGE)
                        {
                            tagEntityTeamChangeEvent levUpEvent = (tagEntityTeamChangeEvent)baseEvent;
                            if (levUpEvent == null)
                            {
                                continue;
                            }
                            model.parameteies = new object[3] { levUpEvent.attack, levUpEvent.organize, levUpEvent.defend };
                        }
                    }
                    if ("ShowBabyChangeValue".CompareTo(model.methodName) == 0)
                    {
                        int enumEvent = baseEvent.nEventId;
                        eEntityEvent Eventtype = (eEntityEvent)(System.Byte)enumEvent;
                        if (Eventtype == eEntityEvent.ENTITY_EVENT_BABY_CHANGE)
                        {
                            tagEntityBabyChangeEvent levUpEvent = (tagEntityBabyChangeEvent)baseEvent;
                            if (levUpEvent == null)
                            {
                                continue;
                            }
                            model.parameteies = new object[2] { (int)levUpEvent.destProperty, levUpEvent.newVal };
                        }
                    }

                    InvokeMethodByName(model);
                }

                //事件绑定解绑
                foreach (tagEventEntity ptrCloseEvent in currentNode.closeEvents)
                {
                    switch (ptrCloseEvent.evnetType)
                    {
                        case eEventType.EVENT_TYPE_ENTITY:
                            {
                                Global.GetMainPlayer().eventSrv.UnSubscribeEvent(ptrCloseEvent.eventId, CloseGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GLOBAL:
                            {
                                Global.GetSingel().eventSrv.UnSubscribeEvent(ptrCloseEvent.eventId, CloseGuideEvent);
                                break;
                            }
                        case eEventType.EVENT_TYPE_GUI:
                            {
                                GuiMgr.GetSingel().eventSrv.UnSubscribeEvent(ptrCloseEvent.eventId, CloseGuideEvent);
                                break;
                            }
                    }
                }

                // Clearing the flag makes the next SetFollowEvent drop nodes whose curNode is 0;
                // the flag set below makes OnTimer run that call on the next tick.
                m_bShouldInvokeZero = false;

                m_ListGuideNodes.Remove(currentNode);

                m_bShouldRestFollowEvent = true;


                break;

            }
        }




    }

    /// <summary>
    /// Asks the server for the saved root id; GetRootIdCallBack handles the reply.
    /// </summary>
    public void GetCurRootId()
    {
        //发送数据库
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.NOVICE_GUIDE_ROOTID);
        MsgManager.GetSingel().SendMsg(msg, GetRootIdCallBack);
    }
    private void GetRootIdCallBack(Connect c, object obj)
    {
        // Reads the root id from the reply's "msg" value. A first reply of 3 sets the root to 3,
        // turns on m_bShouldInvokeZero and activates the guide. A first reply of 1 activates it
        // without that flag, and a first reply of 0 stores 0 and leaves the guide inactive.
        ErlKVMessage kMsg = obj as ErlKVMessage;
        if (kMsg != null)
        {
            ErlType new_msg = kMsg.getValue("msg") as ErlType;
            int nRootId = StringKit.toInt(new_msg.getValueString());

            // Only a reply that finds the root unset assigns it, so later replies, including those
            // from SaveCurRootId, change neither the root nor the active state. A reply of -1
            // leaves the root unset, so the next reply is treated as the first.
            if (m_intCurrentRootId == -1)             
            {
                m_intCurrentRootId = nRootId;
                if(m_intCurrentRootId !=1)
                    m_bShouldInvokeZero = true;
                if (m_intCurrentRootId >= 1 && m_ListGuideNodes != null )
                {
                    SetFollowEvent();
                    m_bActive = true;
                }
                else
                {
                    m_bActive = false;
                }
            }

            // A negative root id from any reply empties the node list. After that, GetAvtiveId
            // returns 0 and the event handlers and OnTimer return at once.
            if (nRootId < 0 && m_ListGuideNodes !=null)
            {
                m_ListGuideNodes.Clear();
            }

            // m_bEnterGame, which InitData clears, is set as soon as any reply arrives, whatever
            // its value.
            if (! m_bEnterGame)
            {
                m_bEnterGame = true;
            }



        }
    }

    /// <summary>
    /// Sends a save request; the "flag" value is added only when guideType is -1, so any other
    /// value sends the command with no payload. GetRootIdCallBack handles the reply, which can
    /// empty the list when negative but cannot change a root that is already set.
    /// </summary>
    public void SaveCurRootId(int guideType)
    {
        //发送数据库
        ErlKVMessage msg = new ErlKVMessage(SMutual2CMsgCMD.NOVICE_GUIDE_SAVE);
        if (guideType == -1)
        {
            msg.addValue("flag", new ErlInt(guideType));
        }
        MsgManager.GetSingel().SendMsg(msg, GetRootIdCallBack);
    }


    /// <summary>
    /// Each tick first does a pending advance through SetFollowEvent, then replays any event stored
    /// on the head node.
    /// </summary>
    public override void OnTimer(float fdeltaTime)
    {

        if(m_bShouldLockGuide) return;

        //处理引导重置
        if (m_bShouldRestFollowEvent)
        {
            SetFollowEvent();
            m_bShouldRestFollowEvent = false;
        }

        //处理合法
        if (m_ListGuideNodes != null)
        {
            if (m_ListGuideNodes.Count == 0)
                return;
            tagNoviceGuideNode currentNode = m_ListGuideNodes[0];
            if (currentNode == null) return;
            // When the head node has bActive and a stored baseEvent, the event goes through
            // OpenGuideEventLate; bDisabel does the same through CloseGuideEventLate. Each flag is
            // cleared even without a stored event. Because the event is cleared after the open
            // replay, a node with both flags set in one tick replays only the open side.
            if (currentNode.bActive)
            {
                currentNode.bActive = false;
                if (currentNode.baseEvent != null)
                {
                    OpenGuideEventLate(currentNode.baseEvent);
                    currentNode.baseEvent = null;
                }
            }
            if (currentNode.bDisabel)
            {
                currentNode.bDisabel = false;
                if (currentNode.baseEvent != null)
                {
                    CloseGuideEventLate(currentNode.baseEvent);
                    currentNode.baseEvent = null;
                }
            }
        }        
    }
    public override void Destory()
    {
    }
}
