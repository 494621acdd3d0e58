/// <summary>
/// Login scene: entering shows the LoginAnchor panel, and leaving does nothing.
/// </summary>
public class LoginScence : BaseScence
{
    
    public LoginScence()
    {
        
    }

    //进入场景
    public override void EnterScence()
    {
		GuiMgr.GetSingel().ShowPanelObj("LoginAnchor", true);
    }
    //离开场景
    public override void LeaveScence()
    {
    }
}
