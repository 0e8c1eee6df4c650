/*
 * Stores values in Unity PlayerPrefs with both the entry name and the value AES-encrypted through
 * GCrypt under one shared key, so every type is kept as an encrypted string. Lookups work because
 * the same name and key always encrypt to the same stored name. Getters return the default when
 * the entry is missing, decrypts to an empty string, or fails to parse.
 */
using UnityEngine;
using System.Text;

public class GCryptPlayerPrefs
{
    /// <summary>
    /// Shared AES key; changing it makes earlier entries unreachable, because their stored names
    /// were derived from it.
    /// </summary>
    public static string key = "PLACEHOLDER_PREFS_KEY_32_BYTES__";

    /// <summary>
    /// Clears every PlayerPrefs entry, not only those written here, then resets progress of three
    /// achievements.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();

        GSingletonMono<RPAchievementsManager>.Inst.ResetProgress("achievement-1");
        GSingletonMono<RPAchievementsManager>.Inst.ResetProgress("achievement-2");
        GSingletonMono<RPAchievementsManager>.Inst.ResetProgress("achievement-3");
    }

    public static void DeleteKey(string _key)
    {
        // The name is encrypted as in the setters so the same stored entry is removed.
        PlayerPrefs.DeleteKey(GCrypt.AES_encrypt(_key, key));
    }

    public static void Save()
    {
        // Writes pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
    }

    public static string GetString(string _key, string _defaultValue)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        if (!PlayerPrefs.HasKey(key_value))
            return _defaultValue;

        // 값읽기.
        string value = PlayerPrefs.GetString(key_value);
        // 값복호화.
        string op = GCrypt.AES_decrypt(value, key);
        // A value saved with SetString("") is stored empty and so reads back as _defaultValue.
        if (!string.IsNullOrEmpty(op))
            return op;

        return _defaultValue;
    }

    public static bool GetBool(string _key, bool _defaultValue)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        if (!PlayerPrefs.HasKey(key_value))
            return _defaultValue;

        // 값읽기.
        string value = PlayerPrefs.GetString(key_value);
        // 값복호화.
        string op = GCrypt.AES_decrypt(value, key);
        if (!string.IsNullOrEmpty(op))
        {
            int nValue = 0;
            if (int.TryParse(op, out nValue))
                return (nValue == 1) ? true : false;
            return _defaultValue;
        }

        return _defaultValue;
    }

    public static int GetInt(string _key, int _defaultValue)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        if (!PlayerPrefs.HasKey(key_value))
            return _defaultValue;

        // 값읽기.
        string value = PlayerPrefs.GetString(key_value);
        // 값복호화.
        string op = GCrypt.AES_decrypt(value, key);
        if (!string.IsNullOrEmpty(op))
        {
            int nValue = 0;
            if (int.TryParse(op, out nValue))
                return nValue;

            return _defaultValue;
        }

        return _defaultValue;
    }

    public static float GetFloat(string _key, float _defaultValue)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        if (!PlayerPrefs.HasKey(key_value))
            return _defaultValue;

        // 값읽기.
        string value = PlayerPrefs.GetString(key_value);
        // 값복호화.
        string op = GCrypt.AES_decrypt(value, key);
        if (!string.IsNullOrEmpty(op))
        {
            float fValue = 0;
            // Parsed with the current culture, matching the ToString in SetFloat.
            if (float.TryParse(op, out fValue))
                return fValue;

            return _defaultValue;
        }

        return _defaultValue;
    }

    public static void SetBool(string _key, bool _value)
    {
        // Bools are kept as "1" or "0" so GetBool can parse them as integers.
        int val = _value ? 1 : 0;
        string key_value = GCrypt.AES_encrypt(_key, key);
        string v = GCrypt.AES_encrypt(val.ToString(), key);
        PlayerPrefs.SetString(key_value, v);
    }

    public static void SetString(string _key, string _value)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        string v = GCrypt.AES_encrypt(_value, key);
        PlayerPrefs.SetString(key_value, v);
    }

    public static void SetInt(string _key, int _value)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        string v = GCrypt.AES_encrypt(_value.ToString(), key);
        PlayerPrefs.SetString(key_value, v);
    }

    public static void SetFloat(string _key, float _value)
    {
        string key_value = GCrypt.AES_encrypt(_key, key);
        string v = GCrypt.AES_encrypt(_value.ToString(), key);
        PlayerPrefs.SetString(key_value, v);
    }
}
