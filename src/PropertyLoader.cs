/*
 * Generic base for the table loaders. Each one fills the shared int-keyed m_dicProperty in
 * LoadProperty, and callers read it through GetProperty or the live dictionary. The load hooks
 * default to success, and a string splitter helper is also provided.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 配置数据加载基类
/// </summary>
public class PropertyLoader<T>
{
    protected Dictionary<int, T> m_dicProperty = new Dictionary<int, T>();

    public virtual bool LoadProperty(string strPath)
    {
        return true;
    }

    public virtual bool LoadPropertyPre()
    {
        return true;
    }

    public virtual bool LoadPropertyPost()
    {
        return true;
    }

    /// <summary>
    /// Returns default(T), which is null for reference types, when the table is empty or the id is
    /// absent.
    /// </summary>
    public virtual T GetProperty(int nId)
    {
        if (m_dicProperty.Count > 0)
        {
            T property = default(T);
            if (m_dicProperty.TryGetValue(nId, out property))
            {
                return property;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Returns the loader's own dictionary, not a copy, so changes made by callers affect every
    /// later lookup.
    /// </summary>
    public Dictionary<int, T> GetDictionary()
    {
        return m_dicProperty;
    }

    /// <summary>
    /// Splits on the whole delimiter string and keeps empty entries; for example, "a&amp;&amp;b"
    /// with "&amp;" gives "a", "", "b". Null or empty input returns null, and strBuffer itself is
    /// not modified.
    /// </summary>
    public string[] ToMultiString(ref string strBuffer, string Delimiter)
    {
        if (!string.IsNullOrEmpty(strBuffer))
        {
            return strBuffer.Split(new string[] { Delimiter }, StringSplitOptions.None);
        }
        return null;
    }
}
