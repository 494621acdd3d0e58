/// <summary>
/// Role-selection scene; both its enter and leave hooks are empty.
/// </summary>
public class SelectRoleScence : BaseScence
{
    public SelectRoleScence()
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
