// Stand-in for the NGUI UI library: Localization; no texts are shipped, so Get returns the key, and the language is kept as set.
public static class Localization
{
    private static string m_language = "EN";

    public static string language
    {
        get { return m_language; }
        set { m_language = value; }
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        return key;
    }
}
