/*
 * Supplies an equipment card's attribute bonuses for display. Each config attribute from
 * PSYCHOLOGY_POWER up to MAX gets the card's level addition added as a flat amount. The nonzero
 * results become entries with a string-id name. PSYCHOLOGY_POWER and BODY_POWER have fixed names,
 * and later attributes take consecutive ids from EquipBaseProperty_Attribute1Name.
 */
using System.Collections.Generic;

public class EquipCards : Cards
{
    public EquipCards()
    {
    }

    public override void Init()
    {
        base.Init();
        if (m_BaseProperty != null)
        {
            m_BaseProperty.SetProperty<int>((uint)eCardsBaseProperty.CardsType, 2);
        }
    }
    /// <summary>
    /// 获取数值加成数值
    /// </summary>
    /// <param name="uDataPropertIndex"></param>
    /// <returns></returns>
    public override float GetDataPropertAdditionVal(uint uDataPropertIndex)
    {
        if (uDataPropertIndex < (uint)eEquipCardsDataProperty.PSYCHOLOGY_POWER || uDataPropertIndex >= (uint)eEquipCardsDataProperty.MAX)
        {
            return 0;
        }
        float vala = m_DataProperty.ToFloat(uDataPropertIndex);
        if (vala == 0)
        {
            return 0;
        }
        // A raw 0 was returned above, so an attribute the config leaves at 0 stays 0 whatever the
        // level. A raw 40 with a level addition of 5 gives 45.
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
            // Counts the attributes past BODY_POWER to pick their name ids. It is advanced whether
            // or not the value was listed, so names stay aligned with indices.
            int uNameID = 0;
            for (uint idx = (uint)eEquipCardsDataProperty.PSYCHOLOGY_POWER; idx <= ((uint)eEquipCardsDataProperty.MAX - 1u); ++idx)
            {
                float val = GetDataPropertAdditionVal(idx);
                if (val != 0)
                {
                    tagCradsDataPropertEffectAddtion data = new tagCradsDataPropertEffectAddtion();
                    data.fVal = (int)(val);
                    data.uIndex = idx;
                    if (idx == (uint)eEquipCardsDataProperty.PSYCHOLOGY_POWER)
                    {
                        data.strName = "@{149}@ ";
                    }
                    else if (idx == (uint)eEquipCardsDataProperty.BODY_POWER)
                    {
                        data.strName = "@{150}@ ";
                    }
                    else
                    { 
                       // The k-th index past BODY_POWER uses EquipBaseProperty_Attribute1Name + (k
                       // - 1): BODY_POWER+1 gets the base id and BODY_POWER+3 gets base + 2.
                       data.strName = "@{" + ((int)(StringDefine.EquipBaseProperty_Attribute1Name + uNameID)).ToString() + "}@ ";
                    }
                    listData.Add(data);
                }
                if (idx > (uint)eEquipCardsDataProperty.BODY_POWER)
                {
                    ++uNameID;
                }
            }
        }
    }
}
