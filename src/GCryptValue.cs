/*
 * Keeps a value in memory as bytes held by the GICryptValue base, with a random byte m_byKey
 * chosen again on every write. GCryptValue<T> picks the implementation for T once in its
 * constructor and forwards every value read and write to it. Each get decodes through _SetXOR,
 * converts the bytes back and calls set with the result, so every read also picks a new m_byKey.
 */
using UnityEngine;

public class GCryptValue<T>
{
    private GICryptValue<T> m_ICryptValue;

    public GCryptValue() { _Init(); value = default(T); }
    public GCryptValue(T _value) { _Init(); value = _value; }

    public T value
    {
        get { return m_ICryptValue.get(); }
        set { m_ICryptValue.set(value); }
    }

    /// <summary>
    /// Only bool, the six integer types, float, double and string are supported; any other T logs
    /// an error and leaves m_ICryptValue null. Each as cast succeeds because the typeof check has
    /// already shown T is that type.
    /// </summary>
    private void _Init()
    {
        if (typeof(T) == typeof(bool))
            m_ICryptValue = new GCryptValueBool() as GICryptValue<T>;
        else if (typeof(T) == typeof(short))
            m_ICryptValue = new GCryptValueInt16() as GICryptValue<T>;
        else if (typeof(T) == typeof(int))
            m_ICryptValue = new GCryptValueInt32() as GICryptValue<T>;
        else if (typeof(T) == typeof(long))
            m_ICryptValue = new GCryptValueInt64() as GICryptValue<T>;
        else if (typeof(T) == typeof(ushort))
            m_ICryptValue = new GCryptValueUInt16() as GICryptValue<T>;
        else if (typeof(T) == typeof(uint))
            m_ICryptValue = new GCryptValueUInt32() as GICryptValue<T>;
        else if (typeof(T) == typeof(ulong))
            m_ICryptValue = new GCryptValueUInt64() as GICryptValue<T>;
        else if (typeof(T) == typeof(float))
            m_ICryptValue = new GCryptValueFloat() as GICryptValue<T>;
        else if (typeof(T) == typeof(double))
            m_ICryptValue = new GCryptValueDouble() as GICryptValue<T>;
        else if (typeof(T) == typeof(string))
            m_ICryptValue = new GCryptValueString() as GICryptValue<T>;
        else
            Debug.LogError("GCryptValue<T> error=" + typeof(T));
    }
}

/// <summary>
/// Serializes T with the given conversion functions; the reader is always called at offset 0.
/// </summary>
public class GCryptValueBits<T> : GICryptValue<T>
{
    private System.Func<T, byte[]> m_funcGetBytes;
    private System.Func<byte[], int, T> m_funcFromBytes;

    public GCryptValueBits(System.Func<T, byte[]> funcGetBytes, System.Func<byte[], int, T> funcFromBytes)
    {
        m_funcGetBytes = funcGetBytes;
        m_funcFromBytes = funcFromBytes;
    }

    public override T get()
    {
        T val = m_funcFromBytes(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(T value)
    {
        byte[] bytes = m_funcGetBytes(value);

        _SetValue(bytes);
        // Unity's integer Random.Range excludes the maximum, so the key is 1 to 254 and never 0.
        m_byKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueBool : GCryptValueBits<bool>
{
    /// <summary>
    /// Method group conversion picks the BitConverter.GetBytes overload for bool; each subclass
    /// below pairs its type the same way.
    /// </summary>
    public GCryptValueBool() : base(System.BitConverter.GetBytes, System.BitConverter.ToBoolean) { }
}

public class GCryptValueInt16 : GCryptValueBits<short>
{
    public GCryptValueInt16() : base(System.BitConverter.GetBytes, System.BitConverter.ToInt16) { }
}

public class GCryptValueInt32 : GCryptValueBits<int>
{
    public GCryptValueInt32() : base(System.BitConverter.GetBytes, System.BitConverter.ToInt32) { }
}

public class GCryptValueInt64 : GCryptValueBits<long>
{
    public GCryptValueInt64() : base(System.BitConverter.GetBytes, System.BitConverter.ToInt64) { }
}

public class GCryptValueUInt16 : GCryptValueBits<ushort>
{
    public GCryptValueUInt16() : base(System.BitConverter.GetBytes, System.BitConverter.ToUInt16) { }
}

public class GCryptValueUInt32 : GCryptValueBits<uint>
{
    public GCryptValueUInt32() : base(System.BitConverter.GetBytes, System.BitConverter.ToUInt32) { }
}

public class GCryptValueUInt64 : GCryptValueBits<ulong>
{
    public GCryptValueUInt64() : base(System.BitConverter.GetBytes, System.BitConverter.ToUInt64) { }
}

public class GCryptValueFloat : GCryptValueBits<float>
{
    public GCryptValueFloat() : base(System.BitConverter.GetBytes, System.BitConverter.ToSingle) { }
}

public class GCryptValueDouble : GCryptValueBits<double>
{
    public GCryptValueDouble() : base(System.BitConverter.GetBytes, System.BitConverter.ToDouble) { }
}

/// <summary>
/// Same scheme over UTF-8 bytes, with null kept as null bytes; get returns null for them without
/// calling set.
/// </summary>
public class GCryptValueString : GICryptValue<string>
{
    public override string get()
    {
        byte[] bytes = _SetXOR();
        if (null == bytes)
            return null;

        string val = System.Text.Encoding.UTF8.GetString(bytes);
        set(val);
        return val;
    }

    public override void set(string value)
    {
        byte[] bytes = (null == value) ? null : System.Text.Encoding.UTF8.GetBytes(value);

        _SetValue(bytes);
        m_byKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}
