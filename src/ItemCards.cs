/// <summary>
/// An item card that adds only a stack count, itfOverlayNum, to the base card. Init stores 5 as its
/// CardsType.
/// </summary>
public class ItemCards : Cards
{
    private uint m_uOverlayNum = 0; //叠加的物品数量
    public ItemCards()
    {
    }

    public uint itfOverlayNum
    {
        get
        {
            return m_uOverlayNum;
        }
        set
        {
            m_uOverlayNum = value;
        }
    }
    public override void Init()
    {
        base.Init();
        if (m_BaseProperty != null)
        {
            m_BaseProperty.SetProperty<int>((uint)eCardsBaseProperty.CardsType, 5);
        }
    }
}
