/*
 * Holds the one active scene object and switches it when Type is set. A switch always leaves the
 * old scene before building and entering the new one, then records the new type.
 */
using System;

using UnityEngine;

public class ScenceManager
{
    private BaseScence m_BaseSence;
    private eScenceType m_Type;
    public ScenceManager()
    {
    }

    private static ScenceManager m_Mgr = null;

    public static ScenceManager GetSingel()
    {
        if (m_Mgr == null)
        {
            m_Mgr = new ScenceManager();
        }
        return m_Mgr;
    }
    public eScenceType Type
    {
        get { return m_Type; }
        set
        {	
            // Assigning the current type again still leaves and re-creates the scene. A value not
            // handled below leaves no scene active but is still recorded.
            if(m_BaseSence != null)
            {
                m_BaseSence.LeaveScence();
            }
            m_BaseSence = null;
            switch (value)
            {
                case eScenceType.E_SCENCE_T_LOGIN:
                    m_BaseSence = new LoginScence();
                    break;
                case eScenceType.E_SCENCE_T_CREATEROLE:
                    m_BaseSence = new CreateRoleScence();
                    break;
                case eScenceType.E_SCENCE_T_SELECTEROLE:
                    m_BaseSence = new SelectRoleScence();
                    break;
                case eScenceType.E_SCENCE_T_GAME:
                    m_BaseSence = new GameScence();
                    break;
                case eScenceType.E_SCENCE_T_LOADING:
                    m_BaseSence = new LoadingScence();
                    break;
                case eScenceType.E_SCENCE_T_BATTEL:
                    m_BaseSence = new BattleScene();
                    break;
            }
            if (m_BaseSence != null)
            {
                m_BaseSence.EnterScence();
            }
            m_Type = value;
            
        }
    }

    /// <summary>
    /// Leaves the current scene but keeps the reference, so a later Type change calls LeaveScence
    /// on it again.
    /// </summary>
    public void Destory()
    {
        if (m_BaseSence != null)
        {
            m_BaseSence.LeaveScence();
        }
    }
}
