/// <summary>
/// 单例：第一次使用时创建
/// </summary>
public class Singleton<T> where T : new()
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            // Built on the first read of Instance and kept in the static field, so later reads get
            // that same object.
            if (m_instance == null)
            {
                m_instance = new T();
            }
            return m_instance;
        }
    }
}
