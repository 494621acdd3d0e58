/*
 * Main game scene: entering shows MainBgAnchor, hides the login and role-creation panels, and
 * shows MainAnchor one second later.
 */
using System.Collections;

public class GameScence : BaseScence
{
    public GameScence()
    {
        
    }

    //进入场景
    public override void EnterScence()
    {
        //主场景面板开启
        GuiMgr.GetSingel().ShowPanelObj("MainBgAnchor", true);
        GuiMgr.GetSingel().ShowPanelObj("LoginAnchor", false,true);
        GuiMgr.GetSingel().ShowPanelObj("CreateRoleAnchor", false, true);
        // The delay needs a MonoBehaviour to run the coroutine, so if GameMainObj has no instance,
        // MainAnchor is never shown.
        if (GameMainObj.GetSingel() != null)
        {
            GameMainObj.GetSingel().StartCoroutine(Initialization());
        }
		
    }

    System.Collections.IEnumerator Initialization()
    {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        GuiMgr.GetSingel().ShowPanelObj("MainAnchor", true);
    }

    //离开场景
    public override void LeaveScence()
    {
        
    }
}
