using System.IO;
using UnityEngine;
using Xunit;

public class PrefsTests : TestEngine
{
    [Fact]
    public void CryptPrefsAreStoredEncryptedAndReadBackAtTheNextStart()
    {
        GCryptPlayerPrefs.SetString("mylang", "KO");
        GCryptPlayerPrefs.SetInt("gold", 4321);
        GCryptPlayerPrefs.Save();

        string strFile = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.txt"));
        Assert.DoesNotContain("mylang", strFile);
        Assert.DoesNotContain("4321", strFile);

        Restart();

        Assert.Equal("KO", GCryptPlayerPrefs.GetString("mylang", string.Empty));
        Assert.Equal(4321, GCryptPlayerPrefs.GetInt("gold", 0));
        Assert.Equal(7, GCryptPlayerPrefs.GetInt("missing", 7));
    }
}
