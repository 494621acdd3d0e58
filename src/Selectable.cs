/// <summary>
/// Declares a method that takes a Selector and returns an int.
/// </summary>
public interface Selectable
{
    int select(Selector selector);
}
