/*
 * Keeps the player's team on the client: the formation id, eleven starting slots, nine bench slots
 * and the tactics cards. Each lineup and bench array is paired with a working copy, and edits go
 * to the working copy before they are saved. InitData sizes the arrays and requests the team with
 * INIT_TEAM. OnRecInitTeamMsg fills the committed arrays, copies them into the working ones, flags
 * affected player cards for recalculation and refreshes the team panel. SendSaveLineUpMsg sends
 * the working copy. On "update_array_success" the working starting lineup becomes committed and
 * INIT_TEAM is requested again, while CancelSaveLineUp copies committed back over working.
 */
using UnityEngine;

/// <summary>
/// 玩家球队系统类.
/// </summary>
public class TeamEntitySys : BaseSystem
{
	/// <summary>
	/// Committed formation id. OnRecInitTeamMsg replaces it with the server value, and
	/// OnRecSaveLineUpMsg replaces it with the working id once a save succeeds.
	/// </summary>
	private int m_arrySelectedLineUpId = 10006;	//选中的球阵Id
    /// <summary>
    /// Set to the received formation id on every INIT_TEAM reply; nothing in this class reads it
    /// back.
    /// </summary>
    public int m_arrySelectedLineUpIdChangeTemp;                        //用于球阵id更改
	/// <summary>
	/// Working formation id. SendSaveLineUpMsg stores it and sends it as "schemeid", and it is
	/// promoted to the committed id only on a successful save reply.
	/// </summary>
	private int m_arrySelectedLineUpIdTemp = 10006;	//选中的球阵Id 用于临时阵型修改
	/// <summary>
	/// Overwritten from element 0 of the INIT_TEAM reply.
	/// </summary>
	private int m_CoachId = 10005;					//教练Id
	/// <summary>
	/// Committed starting lineup of 11 guid strings, allocated in InitData and ordered forwards,
	/// midfielders, back line, then the goalkeeper at the last index.
	/// </summary>
	private string[] m_arryLineUpPlayer;								//球阵球员数组
    /// <summary>
    /// Working lineup. It is copied from the committed one after each INIT_TEAM reply and copied
    /// into it after a successful save.
    /// </summary>
    private string[] m_arryLineUpPlayerTemp;							//临时球阵球员数组

    /// <summary>
    /// Committed bench of 9 guid slots, where "0" marks an empty slot; OnRecInitTeamMsg packs
    /// received guids at the front.
    /// </summary>
    private string[] m_arryLineUpSubstitutePlayer;				    //替补球阵球员数组
    /// <summary>
    /// Working bench. Added and removed players change this array first, and SendSaveLineUpMsg
    /// sends it.
    /// </summary>
    private string[] m_arryLineUpSubstitutePlayerTemp;				    //临时替补球阵球员数组

	private int m_TacticsId = 10005;	    //战术Id
	/// <summary>
	/// Tactic type per entry, 4 entries. Index i pairs with m_arryTacticsCardId[i], as both are
	/// filled from the same server [type, card id] pair.
	/// </summary>
	private int[] m_arryTacticsCardTypeId;							//临时战术阵型
    /// <summary>
    /// Card id for the same index as m_arryTacticsCardTypeId; allocated with 256 entries.
    /// </summary>
    private int[] m_arryTacticsCardId;                              //辅助战术卡片

    /// <summary>
    /// Guid stored by SetClickPlayerGuid; it reads "0" until the first call.
    /// </summary>
    private string m_playerId = "0";
    private string m_equipmentId = "10005";

    /// <summary>
    /// Guid of the last bench addition, written by AddSubstitutePlayer.
    /// </summary>
    public string m_nAddSubstitutePlayerTemp = "0";		//增加的替补球员
    /// <summary>
    /// Guid of the last bench removal. After a successful save, the card with this guid has its
    /// state reset to E_PCS_NONE.
    /// </summary>
    public string m_nDeleteSubstitutePlayerTemp = "0";		//删除的替补球员
	
	/******新需求类型******/
	public int m_nForwardnum = 0;		//前场球员数量
	/// <summary>
	/// The forward and midfield counts split the 11 starting slots: indices below the forward count
	/// are forwards, the next block is midfield, and the rest up to the last index is the back
	/// line. With 2 forwards and 4 midfielders, slots 0–1 are forwards, 2–5 midfield, 6–9 back line
	/// and 10 the goalkeeper.
	/// </summary>
	public int m_nMidfieldnum = 0;	//中场球员数量
	/// <summary>
	/// Taken from the back-line group size in the INIT_TEAM reply. The position checks here derive
	/// back-line slots from the other two counts and do not read this value.
	/// </summary>
	public int m_nRearguardnum = 0;	//后场球员数量
	/// <summary>
	/// Holds the length of the last received bench, or after a save the count of non-"0" working
	/// slots; CancelSaveLineUp uses it to bound its bench loop.
	/// </summary>
	public int m_nSubstitutePlayernum = 0;	//替补球员数量

	/// <summary>
	/// Neither read nor written inside this class.
	/// </summary>
	public int nTacticsOperatorType;

    /// <summary>
    /// 比较阵型强度 大->小 （阵型Id）.
    /// </summary>
    /// <returns>The by identifier.</returns>
    /// <param name="nLineUpId1">阵型Id.</param>
    /// <param name="nLineUpId2">阵型Id.</param>
    public int CompareById(int nLineUpId1, int nLineUpId2)
    {
        // Looks up both formations in the line-up property table and compares their Sort_ID,
        // returning 1, -1 or 0. As a Sort comparison this orders formations by ascending Sort_ID;
        // for example, Sort_IDs 3 and 5 give -1, so the first formation goes first.
        Property ly1 = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(nLineUpId1);
        Property ly2 = DataManager.GetSingel().itfLineUpPropertyLoader.GetProperty(nLineUpId2);

        int ret = 0;
        int n1 = ly1.ToInt((uint)eLineUpDataProperty.Sort_ID);
        int n2 = ly2.ToInt((uint)eLineUpDataProperty.Sort_ID);
        if(n1 > n2)
        {
            ret = 1;
        }
        else if (n1 < n2)
        {
            ret = -1;
        }
        return ret;
    }

	/// <summary>
	/// 是否上阵 通过球员guid判断.
	/// </summary>
	/// <returns><c>true</c>, if play was ised, <c>false</c> otherwise.</returns>
	/// <param name="nGUID">球员guid.</param>
	public bool IsPlay(string nGUID)
	{
        // Scans every committed starting slot and returns true on the first slot whose guid
        // compares equal to nGUID.
        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; ++i)
        {
            if (m_arryLineUpPlayer[i].CompareTo(nGUID) == 0)
            {
                return true;
            }
        }
        return false;
	}

	/// <summary>
	/// Same scan as IsPlay but over the working lineup, so the answer reflects unsaved edits.
	/// </summary>
	public bool IsPlayTemp(string nGUID)
	{
        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; ++i)
        {
            if (m_arryLineUpPlayerTemp[i].CompareTo(nGUID) == 0)
            {
                return true;
            }
        }
        return false;
	}

	/// <summary>
	/// 替补是否上阵 pGuid
	/// </summary>
	/// <returns><c>true</c>, if play was ised, <c>false</c> otherwise.</returns>
	/// <param name="nGUID">.</param>
	public bool IsSudPlayTemp(string nGUID)
	{
		// Answers false as soon as it meets a null slot, so guids after that slot are not checked.
		// Slots holding "0" are compared like any other guid.
		for(int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
		{
            if(m_arryLineUpSubstitutePlayerTemp[i] == null)
            {
                return false;
            }
			if (m_arryLineUpSubstitutePlayerTemp [i].CompareTo (nGUID) == 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 球员是否上阵 通过cardsid
	/// </summary>
	/// <returns><c>true</c>, if play on sid was ised, <c>false</c> otherwise.</returns>
	/// <param name="nSid">球员的卡片Id</param>
	public bool IsPlayOnSid(int nSid)
	{
		// Resolves each working starter's guid to a card through the bag system and compares the
		// card's INDEX_ID with nSid, so it matches by card id rather than by guid. It returns
		// false when there is no main player or no bag system.
		if(Global.GetMainPlayer() == null)
		{
            return false;
		}
		BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		if (bagsys == null) 
		{
			return false;
		}
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; ++i)
        {
            // Slots whose guid yields no card are passed over rather than ending the search.
            Cards cards = (bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpPlayerTemp[i]));
            if(cards != null)
            {
                int nCardsId = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID);
                if(nCardsId == nSid)
                {
                    return true;
                }
            }
		}
        return false;
	}
	
	/// <summary>
	/// Bench counterpart of IsPlayOnSid. It checks every working bench slot's card INDEX_ID against
	/// nSid.
	/// </summary>
	public bool IsSubPlayOnSid(int nSid)
	{
		if(Global.GetMainPlayer() == null)
		{
            return false;
		}
		BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		if (bagsys == null) 
		{
			return false;
		}
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
		{
			Cards cards = (bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpSubstitutePlayerTemp [i]));
			if(cards != null)
			{
				int nCardsId = cards.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.INDEX_ID);
				if(nCardsId == nSid)
				{
					return true;
				}
			}
		}
        return false;
	}
	
	/// <summary>
	/// 替补球员判断
	/// </summary>
	/// <returns><c>true</c>, if play on sid was ised, <c>false</c> otherwise.</returns>
	/// <param name="nSid">.</param>
	public bool IsSubPlayer(string nGUID)
	{
		// Checks the committed bench, not the working one, so a player added but not yet saved
		// gives false.
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
		{
			if (m_arryLineUpSubstitutePlayer [i].CompareTo (nGUID) == 0) {
				return true;
			}
		}
		
		return false;
	}
	
	
    /// <summary>
    /// 获取球员位于大位置
    /// </summary>
    /// <returns>The player big station.</returns>
    /// <param name="guid">Unid.</param>
	public ePlayerCardsBigStations GetPlayerStation(string nGUID)
	{
        // Finds nGUID's slot index in the committed lineup and maps it to a broad position using
        // the forward and midfield counts. With 2 forwards and 4 midfielders, index 1 gives
        // FORWARD and 5 gives MIDFIELDER. Index 6 gives BACKCOURT while it is below the last slot,
        // and index E_MAX_LINE_UP_NUM - 1 gives GOALKEEPER. A guid that is not found gives NONE.
        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; ++i )
        {
			if (m_arryLineUpPlayer[i].CompareTo(nGUID) == 0)
			{
				if(i < m_nForwardnum)
				{
					return ePlayerCardsBigStations.FORWARD;
				}
				else if(i >= m_nForwardnum && i < m_nForwardnum + m_nMidfieldnum)
				{
					return ePlayerCardsBigStations.MIDFIELDER;
				}
				else if(i >= m_nForwardnum + m_nMidfieldnum && i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM - 1)
				{
					return ePlayerCardsBigStations.BACKCOURT;
				}
				else if(i == (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM - 1)
				{
					return ePlayerCardsBigStations.GOALKEEPER;
				}
			}
		}
        return ePlayerCardsBigStations.NONE;
	}
	
	/// <summary>
	/// 获取球员位于大位置 使用临时表
	/// </summary>
	/// <returns>The player big station.</returns>
	/// <param name="guid">Unid.</param>
	public ePlayerCardsBigStations GetPlayerStationTemp(string nGUID)
	{
        // Same index-to-position mapping as GetPlayerStation, read from the working lineup so
        // unsaved moves are reflected.
        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; ++i )
		{
			if (m_arryLineUpPlayerTemp[i].CompareTo(nGUID) == 0)
			{
				if(i < m_nForwardnum)
				{
					return ePlayerCardsBigStations.FORWARD;
				}
				else if(i >= m_nForwardnum && i < m_nForwardnum + m_nMidfieldnum)
				{
					return ePlayerCardsBigStations.MIDFIELDER;
				}
				else if(i >= m_nForwardnum + m_nMidfieldnum && i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM - 1)
				{
					return ePlayerCardsBigStations.BACKCOURT;
				}
				else if(i == (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM - 1)
				{
					return ePlayerCardsBigStations.GOALKEEPER;
				}
			}
		}
        return ePlayerCardsBigStations.NONE;
	}

	/// <summary>
	/// 设置阵型信息.
	/// </summary>
	/// <param name="lineUpId">Line up identifier.</param>
	public void SetLineUpId(int lineUpId)
	{
		// Sets the committed id locally, with no server round trip.
		m_arrySelectedLineUpId = lineUpId;
	}

	/// <summary>
	/// 设置TempLineUpId.
	/// </summary>
	/// <param name="lineUpId">Line up identifier.</param>
	public void SetLineUpIdTemp(int lineUpId)
	{
		m_arrySelectedLineUpIdTemp = lineUpId;
	}

	/// <summary>
	/// 获取阵型信息.
	/// </summary>
	/// <returns>The line up identifier.</returns>
	public int getLineUpId()
	{
		return m_arrySelectedLineUpId;
	}
    
    /// <summary>
    /// 获取临时阵型信息.
    /// </summary>
    /// <returns>The line up identifier.</returns>
    public int getLineUpIdTemp()
    {
        return m_arrySelectedLineUpIdTemp;
    }
	
    /// <summary>
    /// 获取当前球队球阵表
    /// </summary>
    public string[] itfArryLineUpPlayer
    {
        // Returns the array itself, not a copy, so a caller writing into it changes this system's
        // committed lineup.
        get { return m_arryLineUpPlayer; }
    }

    /// <summary>
    /// 获取当前球队临时球阵
    /// </summary>
    public string[] itfArryLineUpPlayerTemp
    {
        get { return m_arryLineUpPlayerTemp; }
    }
	
    /// <summary>
    /// 获取当前球队替补信息表
    /// </summary>
    public string[] itfArryLineUpSubstitutePlayer
    {
        get { return m_arryLineUpSubstitutePlayer; }
    }

    /// <summary>
    /// 获取当前球队替补信息表
    /// </summary>
    public string[] itfArryLineUpSubstitutePlayerTemp
    {
        get { return m_arryLineUpSubstitutePlayerTemp; }
    }

	/// <summary>
	/// 替补是否未满
	/// </summary>
	/// <returns><c>true</c>, if a substitute place is free, <c>false</c> otherwise.</returns>
	public bool isSubstitutePlayerNotFull()
	{
		// A slot counts as free only when it holds "0".
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayer[i].CompareTo("0") == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 临时替补表是否未满
	/// </summary>
	/// <returns><c>true</c>, if a temporary substitute place is free, <c>false</c> otherwise.</returns>
	public bool isSubstitutePlayerNotFullTemp()
	{
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayerTemp[i].CompareTo("0") == 0)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 获取替补中空位的位置
	/// </summary>
	/// <returns><c>true</c>, if substitute player was full, <c>false</c> otherwise.</returns>
	public int GetNullSubstitutePos()
	{
		// Returns the index of the first "0" slot in the committed bench, or -1 when every slot is
		// taken. For example, bench [a, b, "0", ...] gives 2.
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) 
		{
			if(m_arryLineUpSubstitutePlayer[i].CompareTo("0") == 0)
			{
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Working-bench version; AddSubstitutePlayer writes the new guid at the index it returns.
	/// </summary>
	public int GetNullSubstitutePosTemp()
	{
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) 
		{
			if(m_arryLineUpSubstitutePlayerTemp[i].CompareTo("0") == 0)
			{
				return i;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// 删除替换表中的球员
	/// </summary>
	/// <param name="guid">Unid.</param>
	public void SetDeleteSubstitutePlayerGuid(string guid)
	{
		// Clears only the first slot matching guid and leaves later slots where they are, so the
		// bench can gain a gap: [a, b, c] minus b becomes [a, "0", c].
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayer[i].CompareTo(guid) == 0)
			{
				m_arryLineUpSubstitutePlayer[i] = "0";
				break;
			}
		}
	}

	/// <summary>
	/// Working-bench version, used by DeleteSubstitutePlayer before the save is sent.
	/// </summary>
	public void SetDeleteSubstitutePlayerGuidTemp(string guid)
	{
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayerTemp[i].CompareTo(guid) == 0)
			{
				m_arryLineUpSubstitutePlayerTemp[i] = "0";
				break;
			}
		}
	}

	/// <summary>
	/// 获取替补上阵的数量
	/// </summary>
	/// <returns>The substitute player number.</returns>
	public int GetSubstitutePlayerNum()
	{
		// Counts leading filled slots and stops at the first "0", so a gap hides the players after
		// it: [a, "0", c] counts 1.
		int nCount = 0;
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayer[i].CompareTo("0") == 0)
			{
				break;
			}
			nCount ++;
		}
		
		return nCount;
	}

	/// <summary>
	/// 获取替补临时表上阵数量
	/// </summary>
	/// <returns>The substitute player number temp.</returns>
	public int GetSubstitutePlayerNumTemp()
	{
		// Counts every non-"0" slot regardless of gaps, so [a, "0", c] counts 2;
		// OnRecSaveLineUpMsg stores this result as m_nSubstitutePlayernum.
		int nCount = 0;
		for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; i++) {
			if(m_arryLineUpSubstitutePlayerTemp[i].CompareTo("0") != 0)
			{
				nCount ++;
			}
		}
		return nCount;
	}

	/// <summary>
	/// 获取当前球队战术数量 
	/// </summary>
    public int[] itfArryTacticsType
	{
		get{return m_arryTacticsCardTypeId;}
    }

    /// <summary>
    /// 获取当前球队战术卡表
    /// </summary>
    public int[] itfArryTacticsCard
    {
        get { return m_arryTacticsCardId; }
    }

	/// <summary>
	/// 初始化.
	/// </summary>
	/// <returns><c>true</c>, if data was initialized, <c>false</c> otherwise.</returns>
	/// <param name="uType">类型.</param>
	/// <param name="entity">Entity.</param>
	/// <param name="data">数据.</param>
	public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        // Each array is allocated only while still null, so calling InitData again keeps the
        // existing contents. The sizes are 11 starters, 9 bench slots, 4 tactic types and 256
        // tactic card ids.
        base.InitData(uType, entity, data);
        if (m_arryLineUpPlayer == null)
        {
            m_arryLineUpPlayer = new string[11];
        }

        if (m_arryLineUpPlayerTemp == null)
        {
            m_arryLineUpPlayerTemp = new string[11];
        }
        if (m_arryLineUpSubstitutePlayer == null)
        {
            m_arryLineUpSubstitutePlayer = new string[9];
        }
        if (m_arryLineUpSubstitutePlayerTemp == null)
        {
            m_arryLineUpSubstitutePlayerTemp = new string[9];
        }
        if (m_arryTacticsCardTypeId == null)
        {
            m_arryTacticsCardTypeId = new int[4];
        }
        if (m_arryTacticsCardId == null)
        {
            m_arryTacticsCardId = new int[256];
        }
        // The reply is handled by OnRecInitTeamMsg. Until it arrives, the lineup and bench arrays
        // hold nulls.
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_TEAM);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitTeamMsg);
        return true;
    }

    public override void BackInit()
    {

    }
    /// <summary>
    /// Raises the timer event.
    /// </summary>
    /// <param name="fdeltaTime">Fdelta time.</param>
    public override void OnTimer(float fdeltaTime)
    {
    }

    /// <summary>
    /// 删除.
    /// </summary>
    public override void Destory()
    {
    }
	
	/// <summary>
	/// 接受初始化球队阵型消息.
	/// </summary>
	/// <param name="c">连接.</param>
	/// <param name="obj">消息KV</param>
	public void OnRecInitTeamMsg(Connect c, object obj)
	{	
		// The reply's "msg" is an array: [0] coach id, [1] formation id, [2] a list of [tactic
		// type, card id] pairs, [3] four position groups of guids, [4] bench guids.
		ErlKVMessage ekv = obj as ErlKVMessage;
		if(ekv != null)
		{
			ErlArray arr = ekv.getValue ("msg") as ErlArray;
			if( arr != null )
			{
				//教练Id
				m_CoachId = StringKit.toInt(arr.Value[0].getValueString());
				//阵型Id
				m_arrySelectedLineUpId = StringKit.toInt(arr.Value[1].getValueString());
                // The working formation id and the change id both start equal to the committed
                // formation id.
                SetLineUpIdTemp(m_arrySelectedLineUpId);
                m_arrySelectedLineUpIdChangeTemp = m_arrySelectedLineUpId;
				//战术id
				ErlList arrtaticsId = arr.Value[2] as ErlList;
				if(arrtaticsId != null)
				{
                    // List entry i is written to index i of both tactics arrays. Indices beyond
                    // the list's length keep their earlier values.
                    for (int i = 0; i < arrtaticsId.Value.Length; i++)
                    {
                        ErlArray ea = arrtaticsId.Value[i] as ErlArray;
                        m_arryTacticsCardTypeId[i] = StringKit.toInt(ea.Value[0].getValueString());
                        m_arryTacticsCardId[i] = StringKit.toInt(ea.Value[1].getValueString());
                    }
				}
                //更新球员属性
                UpdatePlyaerState();
                // Both flag passes run before the new lineup is copied in, so they act on the
                // lineup held before this reply. UpdatePlyaerTempState runs again near the end,
                // after the copy.
                UpdatePlyaerTempState();
				
				//球阵球员
				ErlArray arrlineUpPlayer = arr.Value[3] as ErlArray;
				if(arrlineUpPlayer != null)
				{
					// Each group's length sets its count for the position mapping. A group missing
					// from the reply keeps its previous count.
					ErlArray arrForward = arrlineUpPlayer.Value[0] as ErlArray;
					if(arrForward != null)
						m_nForwardnum = arrForward.Value.Length;
					
					ErlArray arrMidfield = arrlineUpPlayer.Value[1] as ErlArray;
					if(arrMidfield != null)
						m_nMidfieldnum = arrMidfield.Value.Length;
					
					ErlArray arrRearguard = arrlineUpPlayer.Value[2] as ErlArray;
					if(arrRearguard != null)
						m_nRearguardnum = arrRearguard.Value.Length;
					
					// Only the first goalkeeper entry is copied into strGoalKeeper.
					ErlArray arrGoalKeeper = arrlineUpPlayer.Value[3] as ErlArray;
					
					string[] strForward = new string[m_nForwardnum];
					for(int i = 0; i < m_nForwardnum; ++ i)
					{
						strForward[i] = arrForward.Value[i].getValueString();
					}
					string[] strMidfield = new string[m_nMidfieldnum];
					for(int i = 0; i < m_nMidfieldnum; ++ i)
					{
						strMidfield[i] = arrMidfield.Value[i].getValueString();
					}
					string[] strRearguard = new string[m_nRearguardnum];
					for(int i = 0; i < m_nRearguardnum; ++ i)
					{
						strRearguard[i] = arrRearguard.Value[i].getValueString();
					}
					string[] strGoalKeeper = new string[arrGoalKeeper.Value.Length];
					strGoalKeeper[0] = arrGoalKeeper.Value[0].getValueString();
					
					// Groups are packed back to back in slot order. With 2 forwards, 4
					// midfielders, 4 back-line players and one goalkeeper, they land at 0–1, 2–5,
					// 6–9 and 10.
					strForward.CopyTo(m_arryLineUpPlayer, 0);
					strMidfield.CopyTo(m_arryLineUpPlayer, 0 + strForward.Length); 
					strRearguard.CopyTo(m_arryLineUpPlayer, strForward.Length + strMidfield.Length);
					strGoalKeeper.CopyTo(m_arryLineUpPlayer, strForward.Length + strMidfield.Length + strRearguard.Length);
					
					// The working lineup is reset to the server's, which drops any unsaved
					// starting-lineup edits.
					m_arryLineUpPlayer.CopyTo(m_arryLineUpPlayerTemp, 0);
				}
				
				/*****替补球员*****/
				ErlArray arrSubPlayer = arr.Value[4] as ErlArray;
                if (arrSubPlayer != null)
                {
					m_nSubstitutePlayernum = arrSubPlayer.Value.Length;
					
                    // Every bench slot is set to "0" first, so slots past the received guids read
                    // as empty.
                    for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
                    {
                        m_arryLineUpSubstitutePlayer[i] = "0";
                    }

                    for (int i = 0; i < arrSubPlayer.Value.Length; ++i )
                    {
                        m_arryLineUpSubstitutePlayer[i] = arrSubPlayer.Value[i].getValueString();
                    }

                    // The working bench is reset to match the committed one.
                    m_arryLineUpSubstitutePlayer.CopyTo(m_arryLineUpSubstitutePlayerTemp, 0);
                }
				
				//更新阵型面板
				if(Global.GetMainPlayer() == null)
		        {
			        return;
		        }
		        BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		        if (bagsys == null) 
		        {
			        return;
		        }
				// itfReConntion is set by OnReConnection. While it is true the panel refresh below
				// is skipped; the flag is cleared at the end of this handler, so only the first
				// reply after a reconnect skips the refresh.
				bool bRet = this.itfReConntion;
                //页面超时 过滤掉
				if(!bRet)
				{

					// The panel is refreshed only when the TeamAnchor panel and its TeamPanel
					// exist. The lineup and bench views or the tactics view is updated, depending
					// on the panel's current menu type.
					GameObject m_ParentPanel = GuiMgr.GetSingel().GetPanelObj("TeamAnchor");
					if(m_ParentPanel != null)
					{
						TeamPanel pPanel = GuiMgr.GetComponentOnParent<TeamPanel>(m_ParentPanel, "TeamPanel");
						if(pPanel == null)
							return;
						if(pPanel.ePanelType == eTeamMenuType.E_Menu_Team)
						{
							pPanel.UpdateLineUpPanel((uint)getLineUpId());
							pPanel.UpdateSubstitutePlayer();
						}
						else if(pPanel.ePanelType == eTeamMenuType.E_Menu_Tactics)
						{
							pPanel.OnUpdateTacticsSuccess(); //战术面板
						}
					}
				}

				//修改
				UpdatePlyaerTempState();
				// Runs after the second flag pass, which compares working and committed once both
				// are set from the server. The early returns above skip these two calls and leave
				// itfReConntion as it was.
				bagsys.UpdatePlayerCardState();
                this.itfReConntion = false;
			}
		}

	}

    /// <summary>
    /// 发送球队阵型保存消息.
    /// </summary>
	public void SendSaveLineUpMsg(int m_lineUpId)
	{
		// The chosen id becomes the working id and is sent as "schemeid". The committed id changes
		// only when the server answers with success.
		SetLineUpIdTemp(m_lineUpId);

		// Each position group is sent as a comma-terminated guid list; forwards a and b give
		// "a,b,", while the goalkeeper is sent as a single guid.
		string strForward = string.Empty;
		string strMidfield = string.Empty;
		string strRearguard = string.Empty;
		string strGoalKeeper = string.Empty;
				
		// Walks working slots 0 through E_LINE_UP_GK, the goalkeeper index, and splits them by the
		// same forward and midfield counts the position lookups use.
		for(int i = 0; i <= (int)eLineupPlayerType.E_LINE_UP_GK; ++i)
		{
			if(i < m_nForwardnum)
			{
				strForward += itfArryLineUpPlayerTemp[i];
				strForward += ",";
			}
			if(i >= m_nForwardnum && i < m_nMidfieldnum + m_nForwardnum)
			{
				strMidfield += itfArryLineUpPlayerTemp[i];
				strMidfield += ",";
			}
			if(i >= m_nForwardnum + m_nMidfieldnum && i < (int)eLineupPlayerType.E_LINE_UP_GK)
			{
				strRearguard += itfArryLineUpPlayerTemp[i];
				strRearguard += ",";
			}
			if(i == (int)eLineupPlayerType.E_LINE_UP_GK)
			{
				strGoalKeeper = itfArryLineUpPlayerTemp[i];
			}		
		}
		string strSubsitutePlayer = string.Empty;
		// Bench slots holding "0" are skipped, so gaps disappear from the sent list: [a, "0", c]
		// is sent as "a,c,".
		for (int i = 0; i <= (int)eSubstituteLineupPlayerType.E_SUB_LINE_UP_GH; ++i) {
			if(itfArryLineUpSubstitutePlayerTemp[i].CompareTo("0") != 0)
			{
				strSubsitutePlayer += itfArryLineUpSubstitutePlayerTemp[i];
				strSubsitutePlayer += ",";
			}
		}

		ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.UPDATE_LINEUP);
		kv.addValue("schemeid", new ErlInt(getLineUpIdTemp()));
		kv.addValue("forward", new ErlString(strForward));
        kv.addValue("midfield", new ErlString(strMidfield));
        kv.addValue("guard", new ErlString(strRearguard));
        kv.addValue("goalkeeper", new ErlString(strGoalKeeper));
		// The "waiting" key is left out entirely when no bench guid was collected.
		if(strSubsitutePlayer != string.Empty) 
		{
			kv.addValue("waiting", new ErlString(strSubsitutePlayer));
		}
        MsgManager.GetSingel().SendMsg(kv, OnRecSaveLineUpMsg);
	}

	/// <summary>
	/// 接受阵型数据更改的消息 通过里边m_arryLineUpPlayerTemp 修改 m_arryLineUpPlayerTemp
	/// </summary>
	/// <param name="c">连接.</param>
	/// <param name="obj">消息KV</param>
    public void OnRecSaveLineUpMsg(Connect c, object obj)
	{
		// The reply's "msg" is an atom. Only "update_array_success" commits anything; any other
		// value leaves the committed state untouched.
		ErlKVMessage ekv = obj as ErlKVMessage;
		if (ekv != null) 
		{
            ErlAtom atm = ekv.getValue("msg") as ErlAtom;
			if(atm != null)
			{
				string strKey = atm.Value;
                if (string.IsNullOrEmpty(strKey))
                {
                    return;
                }
                else if (strKey.Equals("update_array_success"))
				{
					// Commits the working formation id and starting lineup. The bench is not
					// copied here; it is replaced by the INIT_TEAM reply requested below.
					SetLineUpId(getLineUpIdTemp());
					m_arryLineUpPlayerTemp.CopyTo(m_arryLineUpPlayer, 0);
					m_nSubstitutePlayernum = GetSubstitutePlayerNumTemp();
					//更新阵型面板
					if(Global.GetMainPlayer() == null)
					{
						return;
					}
					BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
					if (bagsys == null) 
					{
						return;
					}
					// When a bench removal was recorded, that card's state goes back to
					// E_PCS_NONE.
					if(m_nDeleteSubstitutePlayerTemp.CompareTo("0") != 0)
					{
						PlayerCards lm_Array=(PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_nDeleteSubstitutePlayerTemp);					
						if (lm_Array != null)
						{
							lm_Array.SetBaseProperty<int>((uint)eCardsBaseProperty.PlayerCradsState, (int)ePlayerCradsState.E_PCS_NONE);
						}
					}
					// Requests the full team again, so OnRecInitTeamMsg rebuilds both the
					// committed and working arrays from the server's copy.
					ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_TEAM);
					MsgManager.GetSingel().SendMsg(kv, OnRecInitTeamMsg);

				}
			}
		}
		
		
	}
	
	/// <summary>
	/// 增加替补球员
	/// </summary>
	public void AddSubstitutePlayer(string guid)
	{
		// This returns -1 when no slot is free. Callers must check isSubstitutePlayerNotFullTemp
		// first, or the write below goes out of range.
		int nKey = GetNullSubstitutePosTemp();
		// The guid is written into the first free working bench slot, and the save is sent at once
		// with the current working formation id.
		itfArryLineUpSubstitutePlayerTemp[nKey] = guid;
		m_nAddSubstitutePlayerTemp = guid;
		SendSaveLineUpMsg(getLineUpIdTemp());
	}
	
	/// <summary>
	/// 删除替补球员
	/// </summary>
	public void DeleteSubstitutePlayer(string guid)
	{
		// Records the guid for the card-state reset that runs on success, clears it from the
		// working bench, then sends the save.
		m_nDeleteSubstitutePlayerTemp = guid;
		SetDeleteSubstitutePlayerGuidTemp(m_nDeleteSubstitutePlayerTemp);
		SendSaveLineUpMsg(getLineUpIdTemp());
	}

	/// <summary>
	/// 设置当前当前点击玩家的Guid
	/// </summary>
	public void SetClickPlayerGuid(string PlayerGuid)
	{
		m_playerId = PlayerGuid;
	}
	
    /// <summary>
    /// 获得当前当前点击玩家的Guid
    /// </summary>
	public string GetClickPlayerGuid()
	{
		return m_playerId;

	}
	
	/// <summary>
	/// 设置装备Guid
	/// </summary>
	public void AddEquipment(string EquipmentGuid)
	{
		int nKey = GetNullSubstitutePos();
		m_equipmentId = EquipmentGuid;
	}


	public int m_nClickPlayerGuidIndex = 0;
	public int m_nClickPlayerType = 0; // 0 单击位置 , 1 双击位置
	
	/// <summary>
	/// 用于满替补下换人
	/// </summary>
	public string[] m_arryAllPlayerTemp;

	/// <summary>
	/// 球员大位置缓存数组
	/// </summary>
	public System.Collections.Generic.List<Cards> m_ListFowardPlayer = new System.Collections.Generic.List<Cards>();	//前锋链表
	public System.Collections.Generic.List<string> m_ListFowardPlayerGuid = new System.Collections.Generic.List<string>();	//前锋Guid链表

	public System.Collections.Generic.List<Cards> m_ListMiddlePlayer = new System.Collections.Generic.List<Cards>();	//中锋链表
	public System.Collections.Generic.List<string> m_ListMiddlePlayerGuid = new System.Collections.Generic.List<string>();	//中锋Guid链表

	public System.Collections.Generic.List<Cards> m_ListBackPlayer = new System.Collections.Generic.List<Cards>();	//后卫链表
	public System.Collections.Generic.List<string> m_ListBackPlayerGuid = new System.Collections.Generic.List<string>();	//后卫Guid链表

	public System.Collections.Generic.List<Cards> m_ListGoalKeeperPlayer = new System.Collections.Generic.List<Cards>();	//门将链表
	public System.Collections.Generic.List<string> m_ListGoalKeeperPlayerGuid = new System.Collections.Generic.List<string>();	//门将链表

    public System.Collections.Generic.List<int> m_ListLineUpId = new System.Collections.Generic.List<int>(); //阵型Id链表
	/// <summary>
	/// 将可选球员按大位置分类（满替补使用）.
	/// </summary>
	public void DividedAllPlayerByDefaultBigLoc()
	{
		// Combines the working starters and the working bench into one array, with starters first
		// and bench slots from index 11 on.
		m_arryAllPlayerTemp = new string[m_arryLineUpPlayerTemp.Length + m_arryLineUpSubstitutePlayerTemp.Length];

		m_arryLineUpPlayerTemp.CopyTo(m_arryAllPlayerTemp, 0);
		// Offset 11 matches the starting-lineup length allocated in InitData.
		m_arryLineUpSubstitutePlayerTemp.CopyTo(m_arryAllPlayerTemp, 11);

        if (Global.GetMainPlayer() == null)
        {
            return;
        }
        BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagsys == null)
        {
            return;
        }

		// Stops at the first "0", so bench players after an empty slot are not classified. Each
		// guid is appended to one of the four lists by its card's GOOD_LOC value. The lists are
		// not cleared here, so repeated calls add to them.
		for (int i = 0; i != m_arryAllPlayerTemp.Length; ++i ) 
        {
			if(m_arryAllPlayerTemp[i].CompareTo("0") == 0)
			{
                break;
			}

			Cards card = bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryAllPlayerTemp[i]);
			if(card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC).CompareTo((int)ePlayerCardsBigStations.FORWARD) == 0)
			{
				m_ListFowardPlayerGuid.Add(m_arryAllPlayerTemp[i]);
			}
            else if (card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC).CompareTo((int)ePlayerCardsBigStations.MIDFIELDER) == 0)
            {
                m_ListMiddlePlayerGuid.Add(m_arryAllPlayerTemp[i]);
            }
			else if(card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC).CompareTo((int)ePlayerCardsBigStations.BACKCOURT) == 0)
			{
				m_ListBackPlayerGuid.Add(m_arryAllPlayerTemp[i]);
			}
			else if(card.itfDataProperty.ToInt((uint)ePlayerCardsDataProperty.GOOD_LOC).CompareTo((int)ePlayerCardsBigStations.GOALKEEPER) == 0)
			{
				m_ListGoalKeeperPlayerGuid.Add(m_arryAllPlayerTemp[i]);
			}
		}

		//排序
		m_ListFowardPlayerGuid.Sort(ComparCardsAbility);
		m_ListMiddlePlayerGuid.Sort(ComparCardsAbility);
		m_ListBackPlayerGuid.Sort(ComparCardsAbility);
		m_ListGoalKeeperPlayerGuid.Sort(ComparCardsAbility);
	}

	/// <summary>
	/// 比较卡片综合属性比较.
	/// </summary>
	/// <returns>The cards ability.</returns>
	/// <param name="cardOne">Card one.</param>
	/// <param name="cardTwo">Card two.</param>
	public int ComparCardsAbility(string cardGuidOne, string cardGuidTwo)
	{
		// A null guid sorts before any non-null one. Otherwise the result is the negated
		// comparison of the two cards' GetAbilityVal(NONE): with abilities 80 and 95 the result is
		// 1, so the 95 card sorts first.
		BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		if (bagsys == null) 
		{
			return 0;
		}
        //null的值最小
        if (cardGuidOne == null)
        {
            if (cardGuidTwo == null)
            {
                return 0;
            }
            return -1;
        }
        if (cardGuidTwo == null)
        {
            return 1;
        }

		int valueOne = ((PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, cardGuidOne)).GetAbilityVal(ePlayerCardsSmallStations.NONE);
		int valueTwo = ((PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, cardGuidTwo)).GetAbilityVal(ePlayerCardsSmallStations.NONE);
		int nJudge = valueOne.CompareTo(valueTwo);
		//倒序
		return 0 - nJudge;

	}


    #region 阵型相关

    /// <summary>
    /// 取消保存阵容
    /// </summary>
    public void CancelSaveLineUp()
    {
        // Resets to E_PCS_NONE the state of every working starter's card and of the first
        // m_nSubstitutePlayernum working bench cards, then refreshes card states in the bag.
        BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagsys == null)
        {
            return;
        }

        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_LINE_UP_NUM; i++)
        {
            PlayerCards lm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, itfArryLineUpPlayerTemp[i]);
			if (lm_Array != null)
			{
				lm_Array.itfBaseProperty.SetProperty<int>((uint)eCardsBaseProperty.PlayerCradsState, (int)ePlayerCradsState.E_PCS_NONE);
			}

        }
		for (int i = 0; i < m_nSubstitutePlayernum; i++)
        {
            PlayerCards lm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, itfArryLineUpSubstitutePlayerTemp[i]);
			if(lm_Array != null)
			{
				lm_Array.itfBaseProperty.SetProperty<int>((uint)eCardsBaseProperty.PlayerCradsState, (int)ePlayerCradsState.E_PCS_NONE);
			}
        }
        bagsys.UpdatePlayerCardState();

        //恢复正常阵容
        UpdatePlyaerState();
        // Copying committed over working discards every unsaved change, bench additions and
        // removals included.
        m_arryLineUpPlayer.CopyTo(m_arryLineUpPlayerTemp, 0);
        m_arryLineUpSubstitutePlayer.CopyTo(m_arryLineUpSubstitutePlayerTemp, 0);

        // After the restore, every working guid is found in the committed arrays, so this pass
        // flags no card.
        UpdatePlyaerTempState();
    }

    /// <summary>
    /// 修改现有阵容
    /// </summary>
    public void UpdatePlyaerState()
    {
		// Marks each committed starter's and bench player's card with itfAbilityValChange and
		// clears its itfArrySkillCombAdditionPercent. It returns at the first slot whose card
		// lookup gives null, or at a null bench slot, so later players are not marked.
		BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
		if (bagsys == null) 
        {
			return;
		}
        for (int i = 0; i <= (int)eLineupPlayerType.E_LINE_UP_GK; ++i)
        {
            PlayerCards pm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpPlayer[i]);
            if (pm_Array == null)
            {
                return;
            }
            pm_Array.itfAbilityValChange = true;

			pm_Array.itfArrySkillCombAdditionPercent = null;
        }

        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
        {

            if (m_arryLineUpSubstitutePlayer[i] == null)
            {
                return;
            }
            PlayerCards pm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpSubstitutePlayer[i]);
            if (pm_Array == null)
            {
                return;
            }
            pm_Array.itfAbilityValChange = true;

            pm_Array.itfArrySkillCombAdditionPercent = null;
        }
    }

    /// <summary>
    /// 修改临时阵容
    /// </summary>
    public void UpdatePlyaerTempState()
    {
        BagEntitySys bagsys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_BAG) as BagEntitySys;
        if (bagsys == null)
        {
            return;
        }
            
        for(int i = 0;i<=(int)eLineupPlayerType.E_LINE_UP_GK;++i)
        {
            // Starters already present anywhere in the committed lineup are skipped, so only
            // players new to the working lineup are flagged. The method returns at the first guid
            // without a card.
            if(System.Array.Exists(m_arryLineUpPlayer, child=>child==m_arryLineUpPlayerTemp[i]))//数组存在 则无需修改
            {
                continue;
            }
            
            PlayerCards pm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpPlayerTemp[i]);
            if (pm_Array == null)
            {
                return;
            }
            pm_Array.itfAbilityValChange = true;
            pm_Array.itfArrySkillCombAdditionPercent = null;
        }
        
        for (int i = 0; i < (int)LineUpPlayerMaxNum.E_MAX_SUB_PLAYER_NUMBER; ++i)
        {
            // Same rule for the bench: only working bench guids absent from the committed bench
            // are flagged.
            if (System.Array.Exists(m_arryLineUpSubstitutePlayer, child => child == m_arryLineUpSubstitutePlayerTemp[i]))
            {//保证数据正确性
                continue;
            }

            PlayerCards pm_Array = (PlayerCards)bagsys.itfCardsMgr.GetCards(eCardsType.E_CARDS_PLAYER, m_arryLineUpSubstitutePlayerTemp[i]);
            if (pm_Array == null)
            {
                return;
            }
            pm_Array.itfAbilityValChange = true;
            pm_Array.itfArrySkillCombAdditionPercent = null;
        }
        
    }

    #endregion

	#region 战术相关

	/// <summary>
	/// 发送战术消息
	/// </summary>
	/// <param name="TacticsType">类型 -1 为中场战术因为此时没有中场提示id.</param>
	/// <param name="TacticsCardId">战术卡片id.</param>
	public void SendChooseTacticsCardMsg(int operatorType, int TacticsType, int TacticsCardId)
	{
		// Sends the operator type, tactics card id and tactics type; the reply is handled by
		// OnRecUpdateTacticsMsg.
		ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.UPDATE_TACTICS);
		kv.addValue("type", new ErlInt(operatorType));
		kv.addValue ("tacticsid", new ErlInt (TacticsCardId));
		kv.addValue ("tacticstype", new ErlInt (TacticsType));
		MsgManager.GetSingel().SendMsg(kv, OnRecUpdateTacticsMsg);

	}
	
	/// <summary>
	/// 战术消息返回.
	/// </summary>
	/// <param name="pMsg">消息.</param>
	/// <param name="obj">对象.</param>
	public void OnRecUpdateTacticsMsg(Connect c, object obj)
	{
		ErlKVMessage ekv = obj as ErlKVMessage;
		if(ekv != null)
		{
			// An atom "msg" carries a status. The two codes checked show a one-button message box,
			// and any atom ends the handler without touching the tactics arrays.
			ErlAtom arr = ekv.getValue ("msg") as ErlAtom;
			if( arr != null )
			{
				if(arr.Value.CompareTo("tactics_not_unlock") == 0)
				{
					UIMessageBox.GetSingel().Show("@{751}@", true, null, 
				                                  MessageBoxType.E_BUTTON_TYPE_ONE);
				}
				else if(arr.Value.CompareTo("tactics_error") == 0)
				{
					UIMessageBox.GetSingel().Show("@{796}@", true, null, 
					                              MessageBoxType.E_BUTTON_TYPE_ONE);
				}
				return;
			}

			// A list reply holds [type, card id] pairs written to the same index of both tactics
			// arrays. The panel refresh runs once per pair, and a missing TeamPanel stops the
			// loop.
			ErlList resTacticsList = ekv.getValue ("msg") as ErlList;
			
			if(resTacticsList != null)
			{
				for(int i = 0; i < resTacticsList.Value.Length;i++)
				{
					ErlArray arr2 = resTacticsList.Value[i] as ErlArray;
                    m_arryTacticsCardTypeId[i] = StringKit.toInt(arr2.Value[0].getValueString());
                    m_arryTacticsCardId[i] = StringKit.toInt(arr2.Value[1].getValueString());

					GameObject m_ParentPanel = GuiMgr.GetSingel().GetPanelObj("TeamAnchor");
					if(m_ParentPanel != null)
					{
						TeamPanel pPanel = GuiMgr.GetComponentOnParent<TeamPanel>(m_ParentPanel, "TeamPanel");
						if(pPanel == null)
							return;
						pPanel.OnUpdateTacticsSuccess(); //战术面板
					}  
					
				}
			}
			else if(resTacticsList == null)//没有卡片发的消息是空的 初始化消息如果没有则有一个空
			{
				// With no list in the reply, only entry 0 of both arrays is zeroed; other entries
				// keep their values.
				m_arryTacticsCardTypeId[0] = 0;
				m_arryTacticsCardId[0] = 0;

				GameObject m_ParentPanel = GuiMgr.GetSingel().GetPanelObj("TeamAnchor");
				if(m_ParentPanel != null)
				{
					TeamPanel pPanel = GuiMgr.GetComponentOnParent<TeamPanel>(m_ParentPanel, "TeamPanel");
					if(pPanel == null)
						return;
					pPanel.OnUpdateTacticsSuccess(); //战术面板
				}  
			}
		}
	}

    #endregion

    /// <summary>
    /// 网络重连调用
    /// </summary>
    public override void OnReConnection()
    {
		// Setting the flag makes the next OnRecInitTeamMsg skip its panel refresh, and INIT_TEAM
		// is then requested again.
		this.itfReConntion = true;
        ErlKVMessage kv = new ErlKVMessage(SMutual2CMsgCMD.INIT_TEAM);
        MsgManager.GetSingel().SendMsg(kv, OnRecInitTeamMsg);
    }
}
