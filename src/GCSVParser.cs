/*
 * Parses CSV text into one dictionary per data row, keyed by the header row's names, and hands
 * each dictionary to the callback given to SetCallback. _Split does the character-level work, and
 * LoadString pairs headers with fields and sets isLoaded only after the last row. GetItem_Str and
 * GetItem_Int read a row, giving an empty string or 0 for a missing key. Rows parsed while no
 * callback is set are built and then dropped.
 */
using System.Collections.Generic;
using System.Text;

public class GCSVParser
{
    public delegate void FuncNode(Dictionary<string, string> hashValue);

    private FuncNode m_funcNode = null;
    private bool m_IsLoaded = false;

    public bool isLoaded { get { return m_IsLoaded; } }

    public void SetCallback(FuncNode funcNode)
    {
        m_funcNode = funcNode;
    }

    public virtual void Release()
    {
        m_IsLoaded = false;
    }

    // 첫 줄은 컬럼 이름, 이후 한 줄에 레코드 하나.
    public void LoadString(string strCSV)
    {
        // Release runs first, so an override's cleanup happens before any new row arrives, and
        // isLoaded reads false while rows are being delivered.
        Release();

        List<List<string>> listRecord = _Split(strCSV);
        for (int i = 1; i < listRecord.Count; ++i)
        {
            Dictionary<string, string> hashValue = new Dictionary<string, string>();
            // Pairs columns up to the shorter of header and row: under "id,name,hp" the row
            // "1,Bob" gives only id and name, and fields past the header are dropped. A repeated
            // header name keeps the later column.
            for (int j = 0; j < listRecord[0].Count && j < listRecord[i].Count; ++j)
                hashValue[listRecord[0][j]] = listRecord[i][j];

            if (null != m_funcNode)
                m_funcNode(hashValue);
        }

        m_IsLoaded = true;
    }

    public int GetItem_Int(Dictionary<string, string> hashValue, string strKey)
    {
        return GValueParse.IntParse(GetItem_Str(hashValue, strKey));
    }

    public string GetItem_Str(Dictionary<string, string> hashValue, string strKey)
    {
        string strValue;
        if (hashValue.TryGetValue(strKey, out strValue))
            return strValue;

        return string.Empty;
    }

    private static List<List<string>> _Split(string strCSV)
    {
        List<List<string>> listRecord = new List<List<string>>();
        List<string> listField = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool IsQuoted = false;

        // The loop runs one step past the end with a made-up '\n', so the last line is closed even
        // without a trailing newline.
        for (int i = 0; i <= strCSV.Length; ++i)
        {
            char c = (i < strCSV.Length) ? strCSV[i] : '\n';

            if (IsQuoted)
            {
                if ('"' != c)
                    sb.Append(c);
                else if (i + 1 < strCSV.Length && '"' == strCSV[i + 1])
                    sb.Append(strCSV[++i]);
                else
                    IsQuoted = false;
            }
            else if ('"' == c)
                IsQuoted = true;
            else if (',' == c)
            {
                listField.Add(sb.ToString());
                sb.Length = 0;
            }
            else if ('\n' == c)
            {
                listField.Add(sb.ToString());
                sb.Length = 0;

                // A blank line (one empty field) is skipped, but a line of only commas is kept as
                // a row of empty fields.
                if (1 < listField.Count || 0 < listField[0].Length)
                    listRecord.Add(listField);
                listField = new List<string>();
            }
            else if ('\r' != c && '\uFEFF' != c)
                sb.Append(c);
        }

        return listRecord;
    }
}
