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

public class GCryptValueBool : GICryptValue<bool>
{
    public override bool get()
    {
        bool val = System.BitConverter.ToBoolean(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(bool value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}
