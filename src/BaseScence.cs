/// <summary>
/// Base scene whose empty enter and leave hooks ScenceManager calls.
/// </summary>
public class BaseScence
{
    public virtual void EnterScence()
    {

    }
    
    public virtual void LeaveScence()
    {

    }
}
