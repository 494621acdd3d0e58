/*
 * Forwards this object's trigger contacts to the team panel: touching "BackgroundHide" opens the
 * sub-player panel, overlapping a "Player"-tagged object shows its comparison info, and leaving
 * any trigger closes that comparison.
 */
using UnityEngine;

public class PlayerCollisionControl : MonoBehaviour {

    private GameObject teamAnchor;
    private TeamPanel teamPanel;

	// Use this for initialization
	void Start () {
        this.teamAnchor = GuiMgr.GetSingel().GetPanelObj("TeamAnchor");
        if(this.teamAnchor == null)
        {
            this.teamAnchor = GuiMgr.GetSingel().GetPanelObj("TeamAnchor");
        }
        // If the anchor is not found, teamPanel stays null, yet every trigger handler below calls
        // into it.
        if(this.teamAnchor != null)
        {
            this.teamPanel = GuiMgr.GetComponentOnParent<TeamPanel>(this.teamAnchor, "TeamPanel");
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.CompareTo("BackgroundHide") == 0)
        {
            this.teamPanel.OnShowSubPlayerPanelBtnClick();
        }
        else if (other.gameObject.tag.CompareTo("Player") == 0)
        {
            this.teamPanel.ShowComparePlyaerInfor(other.gameObject);
        }
    }
    /// <summary>
    /// Repeats the comparison each physics step while the overlap lasts.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag.CompareTo("Player") == 0)
        {
            this.teamPanel.ShowComparePlyaerInfor(other.gameObject);
        }
    }
    void OnTriggerExit(Collider other)
    {
        // Runs for any collider leaving, "BackgroundHide" included.
        this.teamPanel.CloseComparePlayerInforPanel();
    }
}
