/// <summary>
/// Declares a comparison of two objects that yields an int result.
/// </summary>
public interface Comparator
{
    int compare(object o1, object o2);
}
