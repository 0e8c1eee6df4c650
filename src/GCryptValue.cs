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

public class GCryptValueInt16 : GICryptValue<short>
{
    public override short get()
    {
        short val = System.BitConverter.ToInt16(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(short value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueInt32 : GICryptValue<int>
{
    public override int get()
    {
        int val = System.BitConverter.ToInt32(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(int value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueInt64 : GICryptValue<long>
{
    public override long get()
    {
        long val = System.BitConverter.ToInt64(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(long value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueUInt16 : GICryptValue<ushort>
{
    public override ushort get()
    {
        ushort val = System.BitConverter.ToUInt16(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(ushort value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueUInt32 : GICryptValue<uint>
{
    public override uint get()
    {
        uint val = System.BitConverter.ToUInt32(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(uint value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueUInt64 : GICryptValue<ulong>
{
    public override ulong get()
    {
        ulong val = System.BitConverter.ToUInt64(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(ulong value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueFloat : GICryptValue<float>
{
    public override float get()
    {
        float val = System.BitConverter.ToSingle(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(float value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

public class GCryptValueDouble : GICryptValue<double>
{
    public override double get()
    {
        double val = System.BitConverter.ToDouble(_SetXOR(), 0);
        set(val);
        return val;
    }

    public override void set(double value)
    {
        byte[] bytes = System.BitConverter.GetBytes(value);

        _SetValue(bytes);
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}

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
        m_szKey = (byte)UnityEngine.Random.Range(1, 255);
        _SetXOR();
    }
}
