/*
 * Builds a two-column odds list once from the champion system's odds rows, one OddsTableBar per
 * pair of rows, and hides the panel on the close button. Start wires the close button and calls
 * Show. Later Show calls only reactivate the panel, because isInit stops a second build.
 * OddsTableBar.SetData puts each row's first field into a sprite name and a name label, and its
 * second field into an odds label.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 球队赔率表
/// </summary>
public class OddsTable : MonoBehaviour
{
    public GameObject GUI_Container;
    public OddsTableBar GUI_Template;
    public GameObject GUI_Close;
    //===========================================

    private bool isInit;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(GUI_Close).onClick = OnClickClose;
        Show();
    }

    private void OnClickClose(GameObject go)
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Bars are built only on the first call, so the list keeps the odds as they were then.
        if (isInit)
        {
            return;
        }
        isInit = true;
        ChampionEntitySys sys = Global.GetMainPlayer().GetSystem(EntitySystemType.EST_WORLCUP_CHAMPION) as ChampionEntitySys;

        List<string[]> data = sys.GetSidOdds();

        // The loop starts at row 1 and steps by two, putting rows i and i+1 on one bar numbered i
        // and i+1.
        for (int i = 1; i < data.Count; i += 2)
        {
            OddsTableBar bar = (OddsTableBar)Instantiate(GUI_Template);
            bar.transform.parent = GUI_Container.transform;
            bar.gameObject.SetActive(true);
            bar.transform.localScale = Vector3.one;
            // i / 2 is integer division: i = 1 gives y = 77, i = 3 gives 0 and i = 5 gives -77, so
            // each bar sits 77 units below the last.
            bar.transform.localPosition = new Vector3(0, (i / 2 - 1) * -77, 0);

            bar.SetData(data[i], data[i + 1], i);
        }
    }
}

/// <summary>
/// 赔率表信息
/// </summary>
public class OddsTableBar : MonoBehaviour
{
    public UILabel[] GUI_Index;
    public UILabel[] GUI_StateName;
    public UISprite[] GUI_StateIcon;
    public UILabel[] GUI_Odds;

    public void SetData(string[] data1, string[] data2, int index)
    {
        GUI_Index[0].text = index.ToString();
        GUI_Index[1].text = (index + 1).ToString();

        GUI_StateName[0].text = "@{" + data1[0] + "}@";
        GUI_StateName[1].text = "@{" + data2[0] + "}@";

        GUI_StateIcon[0].spriteName = data1[0];
        GUI_StateIcon[1].spriteName = data2[0];

        GUI_Odds[0].text = data1[1];
        GUI_Odds[1].text = data2[1];
    }
}
