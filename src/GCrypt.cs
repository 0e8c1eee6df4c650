/*
 * Wraps the .NET RSA and AES providers for string and byte data. The RSA methods take either raw
 * key parameters as byte arrays or an XML key string that is itself Base64-encoded. All four RSA
 * calls use PKCS#1 v1.5 padding, since the false argument turns off OAEP. The AES pair turns a
 * string into Base64 ciphertext and back, using a key made from a string's UTF-8 bytes;
 * GCryptPlayerPrefs uses that pair for both entry names and values.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class GCrypt
{
    /// <summary>
    /// 공개키를 입력하면 암호화 해줍니다
    /// </summary>
    public static string RSAEncrypt(byte[] szValue, byte[] e, byte[] n)
    {
        // Builds a public key from exponent e and modulus n only. Output is lowercase hex, unlike
        // the Base64 of the string overload. Input may be at most the modulus length minus 11
        // bytes, e.g. 117 bytes for a 1024-bit key.
        byte[] szResult;
        RSACryptoServiceProvider rsaProvider;
        RSAParameters rsaParams;

        rsaProvider = new RSACryptoServiceProvider();
        rsaParams = new RSAParameters();

        rsaParams.Exponent = e;
        rsaParams.Modulus = n;
        rsaProvider.ImportParameters(rsaParams);

        szResult = rsaProvider.Encrypt(szValue, false);
        
        StringBuilder PassString = new StringBuilder();
        for (int i = 0; i < szResult.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, e.g. 10 becomes "0a".
            PassString.Append(szResult[i].ToString("x2"));
        }

        return PassString.ToString();
    }

    /// <summary>
    /// Exponent, Modulus로 구성된 공개키를 입력하면 암호화 해줍니다
    /// (주의: BASE64 형식)
    /// </summary>
    public static string RSAEncrypt(string sValue, string sPubKey)
    {
        // sPubKey is Base64 of the UTF-8 text of an RSA XML key, decoded here before FromXmlString
        // reads it.
        byte[] data = Convert.FromBase64String(sPubKey);
        sPubKey = new UTF8Encoding().GetString(data);

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(sPubKey);

        byte[] toEncryptedData = new UTF8Encoding().GetBytes(sValue);
        byte[] encryptedData = rsa.Encrypt(toEncryptedData, false);

        return Convert.ToBase64String(encryptedData);
    }

    /// <summary>
    /// 암호화 된 텍스트를 복호화 해줍니다
    /// </summary>
    public static string RSADecrypt(byte[] szValue, byte[] e, byte[] n, byte[] d, byte[] p, byte[] q,byte[] dmp,byte[] dmq, byte[] coeff)
    {
        // Needs the full private key; returns the decrypted bytes Base64-encoded, not as text.
        byte[] szResult;
        RSACryptoServiceProvider rsaProvider;
        RSAParameters rsaParams;

        rsaProvider = new RSACryptoServiceProvider();
        rsaParams = new RSAParameters();

        rsaParams.Exponent = e;
        rsaParams.Modulus = n;
        rsaParams.D = d;
        rsaParams.P = p;
        rsaParams.Q = q;
        rsaParams.DP = dmp;
        rsaParams.DQ = dmq;
        rsaParams.InverseQ = coeff;
        rsaProvider.ImportParameters(rsaParams);
        szResult = rsaProvider.Decrypt(szValue, false);

        return Convert.ToBase64String(szResult);
    }

    /// <summary>
    /// 개인키로 복호화 해줍니다 (주의: BASE64 형식)
    /// </summary>
    public static string RSADecrypt(string sValue, string sPrvKey)
    {
        // Inverse of the string RSAEncrypt: the key is decoded the same way, the ciphertext comes
        // from Base64 and the plaintext is read as UTF-8.
        byte[] data = Convert.FromBase64String(sPrvKey);
        sPrvKey = new UTF8Encoding().GetString(data);

        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.FromXmlString(sPrvKey);

        byte[] toDecryptedData = Convert.FromBase64String(sValue);
        byte[] decryptedData = rsa.Decrypt(toDecryptedData, false);

        string sDecryptedData = new UTF8Encoding().GetString(decryptedData, 0, decryptedData.Length);

        return sDecryptedData;
    }


    public static string AES_encrypt(string Input, string key)
    {
        // Empty input comes back unencrypted, and AES_decrypt does the same, so "" round-trips as
        // "".
        if (Input.Length == 0)
            return Input;

        var aes = new RijndaelManaged();
        aes.KeySize = 256;
        aes.BlockSize = 128;
        // ECB uses no IV, so the same input and key always give the same ciphertext;
        // GCryptPlayerPrefs relies on that to find stored names again.
        aes.Mode = CipherMode.ECB; 
        aes.Padding = PaddingMode.PKCS7;
        // Assigning Key after KeySize lets the key length decide, so the key's UTF-8 bytes must
        // number 16, 24 or 32.
        aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
        aes.IV = new byte[16];

        var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
        byte[] xBuff = null;

        using (var ms = new MemoryStream())
        {
            // Disposing the CryptoStream writes the final padded block, so ms.ToArray must come
            // after it. PKCS7 always pads: 5 bytes of text become 16 bytes (24 Base64 characters),
            // and 16 bytes become 32 (44 characters).
            using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
            {
                byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
                cs.Write(xXml, 0, xXml.Length);
            }
            xBuff = ms.ToArray();
        }

        string Output = Convert.ToBase64String(xBuff);
        aes = null;
        return Output;
    }

    /// <summary>
    /// Reverses AES_encrypt with the same key; input that is not Base64 makes FromBase64String
    /// throw a FormatException.
    /// </summary>
    public static string AES_decrypt(string Input, string key)
    {
        if (Input.Length == 0)
            return Input;

        var aes = new RijndaelManaged();
        aes.KeySize = 256;
        aes.BlockSize = 128;
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
        aes.IV = new byte[16];

        var decrypt = aes.CreateDecryptor();
        byte[] xBuff = null;

        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
            {
                byte[] xXml = Convert.FromBase64String(Input);
                cs.Write(xXml, 0, xXml.Length);
            }

            xBuff = ms.ToArray();
        }

        string Output = System.Text.Encoding.UTF8.GetString(xBuff);
        aes = null;
        return Output;
    }
}
