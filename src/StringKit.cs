/// <summary>
/// 字符串转数值. Server values arrive as text (ErlType.getValueString) and table fields as split
/// strings; an empty or malformed string gives 0 instead of throwing, unlike int.Parse.
/// </summary>
public static class StringKit
{
    public static int toInt(string str)
    {
        int result;
        return int.TryParse(str, out result) ? result : 0;
    }

    public static float toFloat(string str)
    {
        float result;
        return float.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) ? result : 0f;
    }

    public static byte toByte(string str)
    {
        byte result;
        return byte.TryParse(str, out result) ? result : (byte)0;
    }
}
