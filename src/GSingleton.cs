/// <summary>
/// Inst creates T with new() on first read, then returns that object.
/// </summary>
public class GSingleton<T> where T : new()
{
    private static T m_inst;

    public static T Inst
    {
        get
        {
            if (null == m_inst)
                m_inst = new T();

            return m_inst;
        }
    }
}
