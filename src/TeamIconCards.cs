/*
 * Supplies a team-icon card's attribute bonuses. The level addition here is the sum of the
 * per-level percentages in the experience row, and it is added to each nonzero config attribute
 * from ORGANIZATIOR up. The listing covers ORGANIZATIOR through MAX-3, so the two slots just below
 * MAX are never listed, though GetDataPropertAdditionVal still accepts them.
 */
using System.Collections.Generic;

public class TeamIconCards : Cards
{
    public TeamIconCards()
    {
    }

    public override void Init()
    {
        base.Init();
        if (m_BaseProperty != null)
        {
            m_BaseProperty.SetProperty<int>((uint)eCardsBaseProperty.CardsType, 3);
        }
    }
    /// <summary>
    /// 获取等级加成
    /// </summary>
    /// <returns></returns>
    public override float GetLevelAdditionPercent()
    {
        int nLevel = GetLevel();
        if (nLevel > 1)
        {
            // The experience row is looked up by the CardsType stored in the base property, which
            // CreateCards sets to the requested card type.
            int nExpId = itfBaseProperty.ToInt((uint)eCardsBaseProperty.CardsType);
            Property expProperty = DataManager.GetSingel().itfCardsExpDataPropertyLoader.GetProperty(nExpId);
            if (expProperty != null)
            {
                string[] strRate = expProperty.ToMultiString((uint)eCardsExpDataProperty.GROUND_ADDITIONPROPERTY_PERCENT, "&");
                // Sums the first level-1 entries: level 3 with "2&3&5" gives 2 + 3 = 5. Level 1 or
                // below gives 0, and a level beyond the entry count + 1 also gives 0.
                if (strRate != null && (nLevel - 1) <= strRate.Length)
                {
                    float fRate = 0.0f;
                    for (int i = 0; i != (nLevel - 1); ++i)
                    {
                        fRate += (float)(float.Parse(strRate[i]));
                    }
                    return fRate;
                }

            }
        }
        return 0;
    }
    /// <summary>
    /// 获取数值加成数值
    /// </summary>
    /// <param name="uDataPropertIndex"></param>
    /// <returns></returns>
    public override float GetDataPropertAdditionVal(uint uDataPropertIndex)
    {
        if (uDataPropertIndex < (uint)eTeamIconDataProperty.ORGANIZATIOR || uDataPropertIndex >= (uint)eTeamIconDataProperty.MAX)
        {
            return 0;
        }
        float vala = m_DataProperty.ToFloat(uDataPropertIndex);
        if (vala == 0)
        {
            return 0;
        }
        float levelAddition = GetLevelAdditionPercent();
        // The summed percentage is added as a flat amount: a raw 20 at level 3 with "2&3&5" gives
        // 25. A raw 0 returned above stays 0.
        vala += GetLevelAdditionPercent();
        return vala;
    }
    /// <summary>
    /// 获取装备属性列表
    /// </summary>
    /// <returns></returns>
    public override void GetArryDataPropertVal(out List<tagCradsDataPropertEffectAddtion> listData)
    {
        listData = new List<tagCradsDataPropertEffectAddtion>();
        if (listData != null)
        {
            for (uint idx = (uint)eTeamIconDataProperty.ORGANIZATIOR; idx <= ((uint)eTeamIconDataProperty.MAX-3u); ++idx)
            {
                float val = GetDataPropertAdditionVal(idx);
                if (val != 0)
                {
                    tagCradsDataPropertEffectAddtion data = new tagCradsDataPropertEffectAddtion();
                    data.fVal = (int)(val);
                    data.uIndex = idx;
                    // The name id follows the offset from ORGANIZATIOR: index ORGANIZATIOR+1 uses
                    // TeamIconDataProperty_NameAtk + 1. fVal truncates the float sum to an int.
                    data.strName = "@{"+((uint)StringDefine.TeamIconDataProperty_NameAtk + idx - (uint)eTeamIconDataProperty.ORGANIZATIOR).ToString() + "}@  ";
                    listData.Add(data);
                }

            }
        }
    }
}
