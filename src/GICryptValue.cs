/// <summary>
/// _SetXOR XORs every stored byte with m_byKey in place and returns that array, so two calls
/// restore the original bytes.
/// </summary>
public abstract class GICryptValue<T>
{
    protected byte m_byKey;

    private byte[] m_bytes;

    public abstract T get();
    public abstract void set(T value);

    protected void _SetValue(byte[] bytes)
    {
        m_bytes = bytes;
    }

    protected byte[] _SetXOR()
    {
        if (null != m_bytes)
        {
            for (int i = 0; i < m_bytes.Length; ++i)
                m_bytes[i] ^= m_byKey;
        }

        return m_bytes;
    }
}
