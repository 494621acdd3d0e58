/*
 * Creates an object from a type name by asking each loaded assembly in the current AppDomain in
 * turn and taking the first match. It returns null when no assembly knows the name or when
 * construction throws.
 */
using System;

public class DomainAccess
{

    public DomainAccess()
    {

    }

    public static Object getObject(string classStr)
    {
        Type type = getType(classStr);
        if (type == null)
        {
            return null;
        }
        else
        {
            return loadObject(type);
        }
    }

    static Type getType(string classStr)
    {
        System.Reflection.Assembly[] asss = AppDomain.CurrentDomain.GetAssemblies();
        Type type = null;
        foreach (var item in asss)
        {
            // Assembly.GetType returns null for unknown names, and the name must include its
            // namespace.
            type = item.GetType(classStr);
            if (type != null)
            {
                break;
            }
        }

        return type;
    }

    static object loadObject(Type type)
    {
        try
        {
            // Needs a parameterless constructor; any exception is printed and turned into null.
            object obj = Activator.CreateInstance(type);
            return obj;
        }
        catch (Exception e)
        {
            UnityEngine.MonoBehaviour.print("  " + e);
            return null;
        }
    }
}
