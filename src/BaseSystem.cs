/*
 * Abstract base for systems a SystemMgr drives: InitData records type and owning entity, OnTimer
 * ticks, Destory cleans up, and itfReConntion marks a reconnection refresh in progress.
 */
using UnityEngine;

// 基础系统
public abstract class BaseSystem
{
    public Entity m_Entity;
    public uint m_uType;
	private bool m_bReConntion;

    protected BaseSystem() { }

	// 定时器
	public abstract void OnTimer(float fdeltaTime);
    // 销毁 清理
    public abstract void Destory();

	public bool m_bEnterGame = true;

    public virtual bool InitData (uint uType, Entity entity, byte[] data)
    {
        m_uType = uType;
        m_Entity = entity;
        return true;
    }

    public virtual void BackInit ()
    {
		
	}

	public bool itfReConntion
	{
		set{ m_bReConntion = value; }
		get{ return m_bReConntion; }
	}

	public virtual void OnReConnection()
	{
	}
}
