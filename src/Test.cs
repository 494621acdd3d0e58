/*
 * Loads a table of records keyed by eTest.id and can write a reverse index of it. WriteFile lists,
 * for every non-zero value in the columns from val1 onward, the ids of all records holding that
 * value. LoadProperty must run first, because WriteFile reads m_dicProperty.
 */
using System;
using System.Collections.Generic;
using System.IO;

//! 对战模式配置
public class Test : PropertyLoader<Property>
{
    public Test()
    {
    }
    //! 父类实现通用虚函数
    //! 从表格中加载配置
    public override bool LoadProperty( string strPath )
    {
        if( !base.LoadPropertyPre() )
        {
            return false;
        }
        TableFile tableFile = new TableFile();
        if( tableFile.OpenFile(strPath) )
        {
            for ( UInt32 i = 0; i != tableFile.g_nCol; ++i )
            {
                if( tableFile.g_nRow != (UInt32)eTest.MAX )
                {
                    NGUIDebug.Log(strPath + "数据项配置错误，列数不等于" + eTest.MAX.ToString());
                    return false;
                }
                Property tempInfo = new Property();
                tempInfo.Init((UInt32)eTest.MAX);
                string[] szTemp = null;
                if( tableFile.Data.TryGetValue(i, out szTemp) )
                {
                    for ( UInt32 j = 0; j != tableFile.g_nRow; ++j )
                    {
                        tempInfo.SetProperty<string>(j, szTemp[j]);
                    }
                }
                else
                {
                    NGUIDebug.Log(strPath + (i + 1).ToString("D") + "数据项解析错误！");
                    return false;
                }
                // Records are keyed by the id column; a repeated id makes Dictionary.Add throw.
                m_dicProperty.Add(tempInfo.ToInt((UInt32)eTest.id), tempInfo);
            }
            tableFile.CloseFile();
            return true;
        }
        return false;
    }

    public void WriteFile()
    {
        if( m_dicProperty != null )
        {
            Dictionary<int, List<int>> ditResult = new Dictionary<int, List<int>>();
            foreach( KeyValuePair<int , Property> pair in m_dicProperty )
            {
                // Scans columns from val1 up to but not including MAX. Zero values count as empty
                // and are skipped.
                for( UInt32 i = (UInt32)eTest.val1; i != (UInt32)eTest.MAX; ++i )
                {
                    int nVal = pair.Value.ToInt(i);
                    if( nVal == 0)
                    {
                        continue;
                    }
                    List<int> ltResult = null;
                    // A value that appears twice within one record adds that record's key twice.
                    if( ditResult.TryGetValue(nVal ,out ltResult ) )
                    {
                        ltResult.Add(pair.Key);
                    }
                    else
                    {
                        ltResult = new List<int>();
                        ltResult.Add(pair.Key);
                        ditResult.Add(nVal , ltResult);
                    }
                }    
            }
            // Writes 222.txt relative to the process working directory, replacing any existing
            // file.
            FileStream file = new FileStream("222.txt", FileMode.Create);         
            StreamWriter writer = new StreamWriter(file);
            foreach( KeyValuePair<int , List<int>> pair in ditResult)
            {
                // Each line is "value<TAB>key1&key2...". Example: records 5 and 8 both holding 3
                // give the line "3\t5&8". Line order follows dictionary enumeration.
                string val = pair.Key.ToString() + "\t";
                bool its = true;
                foreach( int nv in pair.Value )
                {
                    if( its)
                    {
                        val+=nv.ToString();
                        its= false;
                    }
                    else
                    {
                        val = val + "&" + nv.ToString();
                    }
                }
                val += "\n";
                writer.Write(val);
            }
            // Closing the writer flushes its buffered text before the stream closes.
            writer.Close();
            file.Close();
        }
    }
}
