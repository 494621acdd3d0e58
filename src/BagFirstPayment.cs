// -对象状态 [#用来放后台返回数据变量]
public class tagVipInfo
{
    public int vipLevl;       //vip等级
    public int overDay;       //倒计时距离第一个VIP共过去了多少天
    public int sumeReturn;    //总返利钻石
    public long nextPackageTime;//下次领取时间
    public tagVipInfo()
    {

    }

}

/// <summary>
/// Holds one mall entry as two Property objects plus its eMALLType; both properties start null and
/// are only set from outside through the two accessors below.
/// </summary>
public class tagMallElement
{

    protected Property m_BaseProperty;   // 封装基本一次读取PROP
    protected Property m_DataProperty;   // 封装后台返回数据
    public eMALLType m_elementType;   // 商品类型


    public tagMallElement()
    {

    }

    /// <summary>
    /// A plain get and set over m_DataProperty with no check, so null can be assigned and readers
    /// must allow for it.
    /// </summary>
    public  Property itfDataProperty
    {
        set {   m_DataProperty = value;  }
        get { return m_DataProperty; }
    }
    public  Property itfBaseProperty
    {
        set {  m_BaseProperty = value;  }
        get { return m_BaseProperty; }
    }

}
