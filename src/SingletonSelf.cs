/// <summary>
/// One instance per type, made on first use
/// </summary>
public static class SingletonSelf<T> where T : new()
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            instance = new T();
        }

        return instance;
    }
}
