/*
 * Empty global system: InitData stores type and entity through the base, and every other hook does
 * nothing.
 */
using UnityEngine;

// 临时全局系统
public class TempGlobalSys : BaseSystem
{
    public override bool InitData(uint uType, Entity entity, byte[] data)
    {
        base.InitData(uType, entity, data);
        return true;
    }

    public override void BackInit()
    {

    }

    public override void OnTimer(float fdeltaTime)
    {
    }

    public override void Destory()
    {
    }
}
