/// <summary>
/// Role-creation scene: entering shows CreateRoleAnchor and hides LoginAnchor with an extra true
/// flag; leaving does nothing.
/// </summary>
public class CreateRoleScence : BaseScence
{
   
    public CreateRoleScence()
    {
        
    }
    //进入场景
    public override void EnterScence()
    {
        GuiMgr.GetSingel().ShowPanelObj("CreateRoleAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("LoginAnchor", false,true);
        
    }
    //离开场景
    public override void LeaveScence()
    {
        
    }
}
