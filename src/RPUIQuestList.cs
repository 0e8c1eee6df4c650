/*
 * Builds in-game quest rows from static lists shared by all instances. For each quest in
 * m_ListQuest it creates a row prefab under the quest grid and stacks the rows 100 units apart. It
 * fills each row's label and progress bar from that quest's CSV row. Setting id loads that CSV
 * row, which is why it comes before SetLanguage and the rate calculations.
 */
using System.Collections.Generic;
using UnityEngine;

public class RPUIQuestList : MonoBehaviour
{
  public static List<RPQuestManager.S_Quest> m_ListQuest = new List<RPQuestManager.S_Quest>();

  public static Dictionary<int, int> Dic_QuestValue = new Dictionary<int, int>();

  public static List<GameObject> m_QuestObject = new List<GameObject>();

  private float m_Distance;

  private UILabel m_QuestLabel;

  private int m_nID;
  private int AmountValue;
  private List<int> m_QuestValue = new List<int>();

  private RPCSVQuest.S_Data m_stCSV;

  public int id
  {
    get { return m_nID; }
    set
    {
      // When the id is unchanged, the cached CSV row is kept and no lookup is repeated.
      if (m_nID != value)
      {
        m_nID = value;
        m_stCSV = GSingletonMono<RPCSVManager>.Inst.quest.GetData(m_nID);
      }
    }
  }

  public void QuestListRenewal()
  {
    if (m_ListQuest.Count > 0)
    {
      for (int i = 0; i < m_ListQuest.Count; i++)
      {
        GameObject go = Instantiate(Resources.Load("Prefabs_v2/Popup/Quest/Quest (InGame)")) as GameObject;
        m_QuestObject.Add(go);

        Transform trans = go.GetComponent<Transform>();

        trans.parent = GameObject.Find("Grid (Quest List)").GetComponent<Transform>();
        // m_Distance keeps moving down by 100 per row, and it carries over between calls on the
        // same instance.
        trans.localPosition = new Vector2(0, (m_Distance + trans.position.y));
        trans.localScale = Vector2.one;
        m_Distance += -100;

        id = m_ListQuest[i].nID;

        m_QuestLabel = go.GetComponentInChildren<UILabel>();
        SetLanguage();

        //ProgressBar
        RPUIInGameQuest prog = go.GetComponent<RPUIInGameQuest>();
        prog.progressBar = go.GetComponentInChildren<UIProgressBar>();
        // The rate is the quest's progress over the CSV target, clamped to the range 0 to 1. For
        // example, 3 of 5 gives 0.6, and 7 of 5 gives 1.
        prog.fRate = (float)m_ListQuest[i].nAmount / (float)m_stCSV.nAmount;
        prog.fRate = Mathf.Clamp01(prog.fRate);

        float setProVal = 0;
        // When a stored value exists for this quest, the bar starts at that value's ratio, and
        // ValueCheck is set.
        if (Dic_QuestValue.ContainsKey(m_ListQuest[i].nID))
        {
          setProVal = (float)Dic_QuestValue[m_ListQuest[i].nID] / m_stCSV.nAmount;
          setProVal = Mathf.Clamp01(setProVal);

          prog.progressBar.value = setProVal;
          prog.ValueCheck = true;
        }
      }
    }
  }

  public void SetLanguage()
  {
    // Any language other than EN, KO, JA or TH falls back to the English description.
    switch (Localization.language)
    {
      case "EN": m_QuestLabel.text = m_stCSV.strDescEn; break;
      case "KO": m_QuestLabel.text = m_stCSV.strDescKo; break;
      case "JA": m_QuestLabel.text = m_stCSV.strDescJa; break;
      case "TH": m_QuestLabel.text = m_stCSV.strDescTh; break;
      default: m_QuestLabel.text = m_stCSV.strDescEn; break;
    }
  }
}
