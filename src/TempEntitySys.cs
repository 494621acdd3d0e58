/// <summary>
/// An entity system that only runs the base initialisation and returns true; its timer, back-init
/// and destroy hooks do nothing.
/// </summary>
public class TempEntitySys : BaseSystem
{
    public TempEntitySys()
    {
    }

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
