/*
 * Stores values of mixed types in a fixed-size object array addressed by index, with typed getters
 * built on Convert. Init must run before SetProperty stores anything. Until then, and for any
 * index outside the array, the getters return an empty string, 0, 0.0f or false.
 */
using System;

public class Property
{
    private object[] m_objProperty;

    public Property()
    {
    }

    public void Init(uint uPropertyMax)
    {
        // Only the first Init sizes the array; later calls with a different size are ignored.
        if (m_objProperty == null)
        {
            m_objProperty = new object[uPropertyMax];
        }
    }

    public string ToString(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            // A null slot gives an empty string. The Convert getters below give 0 or false for
            // null and throw when a stored value cannot convert, as ToInt does on "abc".
            return Convert.ToString(m_objProperty[uPropertyIndex]);
        }
        return string.Empty;
    }

    public float ToFloat(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            return Convert.ToSingle(m_objProperty[uPropertyIndex]);
        }
        return 0.0f;
    }
    public int ToInt(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            return Convert.ToInt32(m_objProperty[uPropertyIndex]);
        }
        return 0;
    }

    public long ToLong(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            return Convert.ToInt64(m_objProperty[uPropertyIndex]);
        }
        return 0;
    }
    
    public bool ToBool(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            return Convert.ToBoolean(m_objProperty[uPropertyIndex]);
        }
        return false;
    }

    public Int64 ToInt64(uint uPropertyIndex)
    {
        if (m_objProperty != null && uPropertyIndex < m_objProperty.Length)
        {
            return Convert.ToInt64(m_objProperty[uPropertyIndex]);
        }
        return 0;
    }

    /// <summary>
    /// Returns null, not an empty array, when the value is empty; "a,b" split with "," gives "a"
    /// and "b".
    /// </summary>
    public string[]ToMultiString(uint uPropertyIndex,string Delimiter)
    {
        string s = ToString(uPropertyIndex);
        if (!string.IsNullOrEmpty(s))
        {
            return s.Split(new string[]{Delimiter}, StringSplitOptions.None);
        }
        return null;
    }

    public void SetProperty<T>(uint uPropertyIndex, T val)
    {
        // Null values are dropped, so once a slot is set it cannot be cleared back to null.
        if (m_objProperty != null && val != null && uPropertyIndex < m_objProperty.Length)
        {
            m_objProperty[uPropertyIndex] = val;
        }
    }

}
