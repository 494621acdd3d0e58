/// <summary>
/// Battle scene: entering shows the BattleAnchor panel, and leaving passes true and an empty name
/// to GuiMgr.HidePanel.
/// </summary>
public class BattleScene : BaseScence
{
   
    public BattleScene()
    {
        
    }
    //进入场景
    public override void EnterScence()
    {
        //场景面板开启
        GuiMgr.GetSingel().ShowPanelObj("BattleAnchor", true);
    }
    //离开场景
    public override void LeaveScence()
    {
        GuiMgr.GetSingel().HidePanel(true, string.Empty);
    }
}
