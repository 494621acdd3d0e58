/// <summary>
/// Value type holding an int id, float odds and int rmbCount.
/// </summary>
public struct WolStateInfo
{
    public int id;
    public float odds;
    public int rmbCount;
}
