/*
 * A singleton that owns one parser per CSV table and a shared GCSVManager. Awake registers each
 * listed parser with its resource path. The public getters call m_csvManager.Load on their parser
 * before returning it; reading the raw public fields skips that call.
 */
using UnityEngine;

public class RPCSVManager : GSingletonMono<RPCSVManager>
{
	GCSVManager m_csvManager = new GCSVManager();

	public RPCSVQuest m_quest				= new RPCSVQuest();
	/// <summary>
	/// Mission and quest share the RPCSVQuest type but are separate instances read from different
	/// files, so their data and enableMapID stay apart.
	/// </summary>
	public RPCSVQuest m_mission				= new RPCSVQuest();
	public RPCSVItem m_item					= new RPCSVItem();
	public RPCSVStageItem m_stageItem		= new RPCSVStageItem();
	public RPCSVStageLock m_stageLock		= new RPCSVStageLock();
	public RPCSVHistory m_Histroy			= new RPCSVHistory();

	public RPCSVQuest quest					{ get { m_csvManager.Load(m_quest); return m_quest; } }
	public RPCSVQuest mission				{ get { m_csvManager.Load(m_mission); return m_mission; } }
	public RPCSVItem item					{ get { m_csvManager.Load(m_item); return m_item; } }
	public RPCSVStageItem stageItem			{ get { m_csvManager.Load(m_stageItem); return m_stageItem; } }
	public RPCSVStageLock stageLock			{ get { m_csvManager.Load(m_stageLock); return m_stageLock; } }
	public RPCSVHistory histroy				{ get { m_csvManager.Load(m_Histroy);  return m_Histroy; } }

	public override void Awake()
	{
		base.Awake();

		m_csvManager.Add(m_mission			, "Data/Mission");
		m_csvManager.Add(m_quest			, "Data/Quest");
		m_csvManager.Add(m_item				, "Data/Item");
		m_csvManager.Add(m_stageItem		, "Data/StageItem");
		m_csvManager.Add(m_stageLock		, "Data/StageLock");
	}
}
