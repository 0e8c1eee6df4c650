/*
 * Maps each parser to a Resources text asset path; Load feeds that asset's text to the parser,
 * skipping parsers already loaded, never added, or whose asset is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GCSVManager
{
    private Dictionary<GCSVParser, string> m_hashResID = new Dictionary<GCSVParser, string>();

    public void Add(GCSVParser csv, string strResID)
    {
        m_hashResID[csv] = strResID;
    }

    // 처음 쓰일 때 한 번만 읽는다.
    public void Load(GCSVParser csv)
    {
        string strResID;
        if (csv.isLoaded || !m_hashResID.TryGetValue(csv, out strResID))
            return;

        TextAsset textAsset = Resources.Load(strResID) as TextAsset;
        if (null != textAsset)
            csv.LoadString(textAsset.text);
    }
}
