/*
 * Checks that GCryptPlayerPrefs writes playerprefs.txt in encrypted form, so neither the key nor
 * the value appears there as plain text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PrefsTests : TestEngine
{
    [Fact]
    public void CryptPrefsAreStoredEncrypted()
    {
        GCryptPlayerPrefs.SetString("mylang", "KO");
        GCryptPlayerPrefs.SetInt("gold", 4321);
        GCryptPlayerPrefs.Save();

        string strFile = File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.txt"));
        Assert.DoesNotContain("mylang", strFile);
        Assert.DoesNotContain("4321", strFile);
    }
}
