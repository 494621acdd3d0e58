/// <summary>
/// Loading scene whose enter and leave hooks do nothing.
/// </summary>
public class LoadingScence : BaseScence
{
   
    public LoadingScence()
    {
       
    }
    //进入场景
    public override void EnterScence()
    {
    }
    //离开场景
    public override void LeaveScence()
    {
    }
}
