/*
 * Counts a whole-second budget down on the UILabel on the same GameObject, measuring real time
 * against a start stamp that callers set through setTagsTime. Once a second or more has passed,
 * Update subtracts the elapsed whole seconds from m_fMaxSencends. It then either hands the
 * remainder to onSurplusTimeCallBack or writes padded hh:mm:ss or worded text to the label. At
 * zero it sets m_bInvoke and fires onCountDownZero, and reSetInvoke can clear that flag again.
 */
using UnityEngine;

/// <summary>
/// 计时器.
/// </summary>
public class CountDownTool : MonoBehaviour
{
	//计时器时间到了
	public OnCountDownZero	onCountDownZero;

	//剩余时间
	public OnSurplusTimeCallBack onSurplusTimeCallBack;

	//计时器时间是否调用时间
	private bool		m_bInvoke;
	public bool reSetInvoke
	{ 
		get{ return m_bInvoke;}
		set{ m_bInvoke = value;}
	}

	//总时间s
	public long  m_fMaxSencends;

	//ui label
	private UILabel	m_uiLabel;

	//开始的时间
	private long	m_fStartTime;

	//false为需要换为单位显示　true为纯数值显示
	public bool 	m_bNotShouldUnit 	= false;

	private string	m_strContext		= string.Empty;
	
	public float GetTagsTime()
	{
		return m_fStartTime;
	}
	
	public void setTagsTime(long timeValue)
	{
		m_fStartTime = timeValue;
	}
	
	void	Start () 
	{
		m_uiLabel = gameObject.GetComponent<UILabel>();

		m_strContext = string.Empty;

		m_uiLabel.text = m_strContext;
	}

	void	Update ()
	{
		if (m_bInvoke == false) 
		{		
			// Reaching zero sets m_bInvoke so later frames skip all work; with no zero handler the
			// frame continues to the tick below.
			if(m_fMaxSencends <= 0)
			{
				m_bInvoke = true;
				if(onCountDownZero != null)
				{
					onCountDownZero(gameObject);
					return;
				}
			}
			// Casting realtimeSinceStartup to long drops the fraction, so with a start stamp of 10
			// the tick fires once the clock reads 11.0.
			if (  m_uiLabel != null && (((long)Time.realtimeSinceStartup - m_fStartTime) >= 1) &&  m_fMaxSencends >= 0  ) 
			{
				m_fMaxSencends -= (long)(Time.realtimeSinceStartup - m_fStartTime);
				
				if( onSurplusTimeCallBack != null )
				{
					onSurplusTimeCallBack(gameObject , m_fMaxSencends );
					m_fStartTime = (long)( Time.realtimeSinceStartup );
					return;
				}
				else if( m_bNotShouldUnit )
				{
					if( m_fMaxSencends <= 0 )
					{
						m_strContext = "00:00:00";
					}
					else
					{
						m_fStartTime = (long)( Time.realtimeSinceStartup );
						// Example: 90061 seconds gives 1 day, 1 hour, 1 minute, 1 second, shown as
						// 1, the language-table word, then 01:01:01.
						int nTianShu	= (int)m_fMaxSencends / ( 24*60*60 );
						int nXiaoShi	= (int)( m_fMaxSencends - nTianShu * 60 * 60 * 24 ) / ( 3600 );
						int	nFen		= (int)( m_fMaxSencends - nTianShu * 60 * 60 * 24 - nXiaoShi * 60 * 60 ) / 60;
						int nMiao		= (int)m_fMaxSencends - nTianShu * 60 * 60 * 24 - nXiaoShi * 60 * 60 - nFen * 60;
						m_strContext = string.Format("{0}:{1}:{2}"
							                             ,nXiaoShi.ToString().PadLeft(2,'0')
							                             ,nFen.ToString().PadLeft(2,'0')
							                             ,nMiao.ToString().PadLeft(2,'0'));
						if(nTianShu > 0)
							m_strContext = nTianShu.ToString() + DataManager.GetLanguage(686) + " " + m_strContext;
					}					
				}
				else if(m_fMaxSencends > 0)
				{
					m_fStartTime = (long)( Time.realtimeSinceStartup );
					int nTianShu	= (int)m_fMaxSencends / ( 24*60*60 );
					int nXiaoShi	= (int)( m_fMaxSencends - nTianShu * 60 * 60 * 24 ) / ( 3600 );
					int	nFen		= (int)( m_fMaxSencends - nTianShu * 60 * 60 * 24 - nXiaoShi * 60 * 60 ) / 60;
					int nMiao		= (int)m_fMaxSencends - nTianShu * 60 * 60 * 24 - nXiaoShi * 60 * 60 - nFen * 60;
					// Zero parts are skipped here, so 3605 seconds reads as 1 小时5 秒.
					m_strContext = string.Empty;
					if(nTianShu > 0)
					{
						m_strContext += ( nTianShu + " 天");
					}
					if(nXiaoShi > 0)
					{
						m_strContext += ( nXiaoShi + " 小时");
					}
					if(nFen > 0)
					{
						m_strContext += ( nFen + " 分钟");
					}
					if(nMiao > 0)
					{
						m_strContext += ( nMiao + " 秒");
					}
				}
				m_uiLabel.text = m_strContext;
			}
		}
		}
}
