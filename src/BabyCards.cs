/*
 * Supplies a baby card's attribute bonuses for display. Each config attribute from POWER up to MAX
 * gets the card's level addition added to it. The nonzero results are packed into entries whose
 * name is a string id. Init stamps the baby card type into the base property store.
 */
using System.Collections.Generic;

public class BabyCards : Cards
{
    public BabyCards()
    {
    }

    public override void Init()
    {
        base.Init();
        if (m_BaseProperty != null)
        {
            m_BaseProperty.SetProperty<int>((uint)eCardsBaseProperty.CardsType, 4);
        }
    }
    /// <summary>
    /// 获取数值加成数值
    /// </summary>
    /// <param name="uDataPropertIndex"></param>
    /// <returns></returns>
    public override float GetDataPropertAdditionVal(uint uDataPropertIndex)
    {
        if (uDataPropertIndex < (uint)eBabyCardsDataProperty.POWER || uDataPropertIndex >= (uint)eBabyCardsDataProperty.MAX)
        {
            return 0;
        }
        float vala = m_DataProperty.ToFloat(uDataPropertIndex);
        if (vala == 0)
        {
            return 0;
        }
        // The level addition is added as a flat amount, not multiplied: a raw 50 with a level
        // addition of 3 gives 53. A raw 0 returns earlier, so attributes the config leaves at 0
        // never reach the list.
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
            for (uint idx = (uint)eBabyCardsDataProperty.POWER; idx <= ((uint)eBabyCardsDataProperty.MAX - 1u); ++idx)
            {
                float val = GetDataPropertAdditionVal(idx);
                if (val != 0)
                {
                    tagCradsDataPropertEffectAddtion data = new tagCradsDataPropertEffectAddtion();
                    data.fVal = (int)(val);
                    data.uIndex = idx;
                    // The name id follows the attribute's offset from POWER, so index POWER+2 uses
                    // SprialBaseAttribute_Atk + 2. fVal is truncated, so 53.7 is listed as 53.
                    data.strName = "@{"+((uint)StringDefine.SprialBaseAttribute_Atk + idx - (uint)eBabyCardsDataProperty.POWER).ToString() + "}@  ";
                    listData.Add(data);
                }

            }
        }
    }
}
