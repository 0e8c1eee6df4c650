/*
 * Downloads six CSV tables at the same time, with one coroutine for each, and passes each
 * response's text to the matching parser held by the CSV manager singleton. Each successful parse
 * raises a shared counter. Update destroys the object once all six have succeeded, so callers can
 * poll the component for null to learn the tables are in, and can read error to see that a request
 * failed.
 */
using UnityEngine;
using System.Collections;

public class RPDataDownloader : MonoBehaviour
{
  private int m_nCompleteCount;

  private bool m_IsError;
  public bool error { get { return m_IsError; } }

  void Start()
  {
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/Quest.csv", GSingletonMono<RPCSVManager>.Inst.m_quest));
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/Item.csv", GSingletonMono<RPCSVManager>.Inst.m_item));
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/Mission.csv", GSingletonMono<RPCSVManager>.Inst.m_mission));
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/StageItem.csv", GSingletonMono<RPCSVManager>.Inst.m_stageItem));
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/StageLock.csv", GSingletonMono<RPCSVManager>.Inst.m_stageLock));
    StartCoroutine(OnDownloader("https://storage.googleapis.com/game-data/WorldHistory.csv", GSingletonMono<RPCSVManager>.Inst.m_Histroy));
  }

  void Update()
  {
    // Six matches the six coroutines started in Start. A failed request never raises the count, so
    // the object stays alive until it is replaced.
    if (6 == m_nCompleteCount)
    {
      Destroy(gameObject);
      return;
    }
  }

  IEnumerator OnDownloader(string strURL, GCSVParser csv)
  {
    WWW www = new WWW(strURL);
    yield return www;

    if (!string.IsNullOrEmpty(www.error))
    {
      m_IsError = true;

      Debug.LogError(www.error);
    }
    else
    {
      // The parse happens before the increment, so when Update sees six, every table is already
      // loaded.
      csv.LoadString(www.text);
      m_nCompleteCount++;
    }
  }

  public static RPDataDownloader Create()
  {
    GameObject go = new GameObject("RPDataDownloader");

    return go.AddComponent<RPDataDownloader>();
  }
}
