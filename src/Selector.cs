/// <summary>
/// Declares a method that maps any object to an int.
/// </summary>
public interface Selector
{
    int select(object obj);
}
