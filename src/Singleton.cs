/// <summary>
/// Creates one T in the static constructor on first access to the class; ResetToNull drops that
/// instance and Clear replaces it with a fresh T.
/// </summary>
public class Singleton<T> where T : class, new()
{
    static Singleton()
    {
        if (Instance == null)
            Instance = new T();
    }

    public static T Instance { get; private set; }
    public static void ResetToNull()
    {
        if(Instance != null)
            Instance = null;
    }

    public virtual void Clear()
    {
        Instance = null;
        Instance = new T();
    }
}
