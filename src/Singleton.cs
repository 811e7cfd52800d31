/// <summary>
/// Lazy global instance of T, made with new T() on the first read of I.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
                instance = new T();
            return instance;
        }
    }
}
