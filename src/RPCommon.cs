/*
 * Converts between dictionaries of GCryptValue and text of "key&value" pairs joined by commas;
 * {1:5, 2:7} becomes "1&5,2&7" and back.
 */
using System.Collections.Generic;
using System.Text;

public class RPCommon
{
	// "id&value,id&value"
	public static string Dic2String<TK, TV>(Dictionary<TK, GCryptValue<TV>> hashData)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<TK, GCryptValue<TV>> kv in hashData)
		{
			if (0 < sb.Length)
				sb.Append(",");
			sb.AppendFormat("{0}&{1}", kv.Key, kv.Value.value);
		}

		return sb.ToString();
	}

	public static void String2Dic(Dictionary<int, GCryptValue<int>> hashData, string strData)
	{
		// Null or empty text returns before Clear and leaves the old entries; unparsable numbers
		// become 0 through GValueParse.
		if (string.IsNullOrEmpty(strData))
			return;

		hashData.Clear();
		string[] strSplit = strData.Split(',');
		for (int i = 0; i < strSplit.Length; ++i)
		{
			string[] strKeyValue = strSplit[i].Split('&');
			hashData[GValueParse.IntParse(strKeyValue[0])] = new GCryptValue<int>(GValueParse.IntParse(strKeyValue[1]));
		}
	}
}
