// Stand-in for the VoxelBusters cloud key-value store: a working store kept in the file "CloudStore.json" beside the prefs, read when the instance starts and written on every Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GVBCloudServiceManager : GSingletonMono<GVBCloudServiceManager>
{
    public const string FILE_NAME = "CloudStore.json";

    private Dictionary<string, string> m_values = new Dictionary<string, string>();

    public static string filePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    public override void Awake()
    {
        base.Awake();
        _Load();
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        string s;
        int n;
        if (m_values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            return n;
        return defaultValue;
    }

    public bool GetBool(string key, bool defaultValue = false)
    {
        string s;
        bool b;
        if (m_values.TryGetValue(key, out s) && bool.TryParse(s, out b))
            return b;
        return defaultValue;
    }

    public string GetString(string key, string defaultValue = null)
    {
        string s;
        if (m_values.TryGetValue(key, out s))
            return s;
        return defaultValue;
    }

    public void SetInt(string key, int value)
    {
        _Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public void SetBool(string key, bool value)
    {
        _Set(key, value.ToString());
    }

    public void SetString(string key, string value)
    {
        _Set(key, value);
    }

    private void _Set(string key, string value)
    {
        m_values[key] = value;
        _Save();
    }

    private void _Load()
    {
        m_values = new Dictionary<string, string>();
        if (!File.Exists(filePath))
            return;

        try
        {
            Dictionary<string, string> values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath));
            if (null != values)
                m_values = values;
        }
        catch (JsonException e)
        {
            Debug.LogWarning("GVBCloudServiceManager: unreadable " + filePath + ": " + e.Message);
        }
    }

    /// <summary>
    /// Values never leave this device, whereas the plugin's cloud store syncs them through the
    /// platform's cloud service; changes made on another device never appear here.
    /// </summary>
    private void _Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        File.WriteAllText(filePath, JsonSerializer.Serialize(m_values));
    }
}
