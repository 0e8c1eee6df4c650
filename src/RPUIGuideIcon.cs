/*
 * Animates one HUD progress icon toward a target fraction that is read each frame from the stage
 * manager, and reacts when the bar fills. The value setter stores a target, clamped to 0..1 except
 * for Summon and Wizard, and wakes the component. Update recomputes the target for its type,
 * raises the bar toward it at one unit per second, and plays a fill sound once per rise. When the
 * bar reaches 1 it notifies the stage manager. Summon and Wizard bars wrap: the overflow carries
 * into the next cycle, and the stage's score and count are adjusted.
 */
using UnityEngine;


public class RPUIGuideIcon : MonoBehaviour
{
	public enum E_TYPE
	{
		Key = 0,			// 鍵UI
		Summon,				// 召喚UI
		Log,				// ログUI
		Coin,				// コインUI
		Wizard,				// ウィザードUI
		TorchLight,			// 明るさUI
		Boss,				// HP
		Princess,			// HP
		Total
	}

	public  E_TYPE              eType;
	public  UIProgressBar       uiProgressBar;
	public  UILabel             uiLabelCount;
	public  GameObject          goNotifyPos;

	private float               m_fValue;
	
	private bool isAudioPlay = true;

	//************************************************************
	// 
	//============================================================
	public float value
	{
		set 
		{
			// Writing an unchanged target leaves the enabled state alone, so Key and TorchLight
			// stay asleep until their target really moves.
			if(m_fValue != value)
			{
				switch (eType)
				{
				// Summon and Wizard are left unclamped, so a ratio such as 1.5 can fill the bar
				// once and carry 0.5 into the next cycle.
				case E_TYPE.Summon:
					m_fValue = value;
					break;
				case E_TYPE.Wizard:
					m_fValue = value;
					break;

				default:
					m_fValue = Mathf.Clamp01(value);
					break;
				}
				enabled = true;
			}
		}
	}

	//************************************************************
	// 
	//============================================================
	public float valueImmediate
	{
		set 
		{
			// Sets the target and drops the bar to zero at once, without waking the component or
			// playing a sound. It is used right after a wrap.
			m_fValue = value;
			uiProgressBar.value = 0;
		}
	}

	//************************************************************
	// 
	//============================================================
	void Update()
	{
		//************************************************************
		// 鍵
		//============================================================
		if(eType == E_TYPE.Key)
		{
			// Key polls nothing and only sleeps once the bar has caught up with a target written
			// through value.
			if(Mathf.Approximately(m_fValue, uiProgressBar.value))  enabled = false;
		}

		//************************************************************
		// 召喚
		//============================================================
		else if(eType == E_TYPE.Summon)
		{
			value = RPStageManager.Inst.summonScore / RPStageManager.Inst.blockManager.mapData.maxSummon;
			
			//************************************************************
			// 表示
			//============================================================
			if(0 < RPStageManager.Inst.summonCount) uiLabelCount.text = string.Format("[b]{0}[/b]", RPStageManager.Inst.summonCount.ToString());
			else                                    uiLabelCount.text = string.Empty;
		}
		//************************************************************
		// ログ
		//============================================================
		else if(eType == E_TYPE.Log)
		{
			// Skipped when completeLog is zero or less, which keeps the previous target and avoids
			// dividing by zero.
			if(0 < RPStageManager.Inst.blockManager.mapData.completeLog)
			{
				value = (float)RPStageManager.Inst.hashItem[RPBlock.E_ITEM.Log] / (float)RPStageManager.Inst.blockManager.mapData.completeLog;
			}
		}
		//************************************************************
		// コイン
		//============================================================
		else if(eType == E_TYPE.Coin)
		{
			if(0 < RPStageManager.Inst.blockManager.mapData.completeCoin)
			{
				value = (float)RPStageManager.Inst.hashItem[RPBlock.E_ITEM.Coin] / (float)RPStageManager.Inst.blockManager.mapData.completeCoin;
			}
		}
		//************************************************************
		// ウィザード
		//============================================================
		else if(eType == E_TYPE.Wizard)
		{
            value = RPStageManager.Inst.wizardScore / RPStageManager.Inst.blockManager.mapData.maxWizard;

            //************************************************************
            // 表示
            //============================================================
            if(0 < RPStageManager.Inst.wizardCount) uiLabelCount.text = string.Format("[b]{0}[/b]", RPStageManager.Inst.wizardCount.ToString());
			else                                    uiLabelCount.text = string.Empty;
		}
		//************************************************************
		// ボス
		//============================================================
		else if(eType == E_TYPE.Boss)
		{
			if(null != RPStageManager.Inst.blockManager)
			{
				value = RPStageManager.Inst.BossHp / RPStageManager.Inst.blockManager.mapData.maxBossHp;
				// Boss and Princess snap the bar to the target, so the shared animation below sees
				// no gap and only rearms the sound. HP at or below zero is labelled as 0 over the
				// maximum, e.g. -3 of 50 reads 0/50.
				uiProgressBar.value = m_fValue;

				//************************************************************
				// 表示
				//============================================================
				if(0 < RPStageManager.Inst.BossHp) uiLabelCount.text = string.Format("{0}/{1}", RPStageManager.Inst.BossHp.ToString(), RPStageManager.Inst.blockManager.mapData.maxBossHp.ToString());
				else                               uiLabelCount.text = string.Format("{0}/{1}", 0, RPStageManager.Inst.blockManager.mapData.maxBossHp.ToString());
			}
		}
		//************************************************************
		// プリンセス
		//============================================================
		else if(eType == E_TYPE.Princess)
		{
			if(null != RPStageManager.Inst.blockManager)
			{
				value = RPStageManager.Inst.PrincessHp / RPStageManager.Inst.blockManager.mapData.maxPrincessHp;
				uiProgressBar.value = m_fValue;

				//************************************************************
				// 表示
				//============================================================
				if(0 < RPStageManager.Inst.PrincessHp) uiLabelCount.text = string.Format("{0}/{1}", RPStageManager.Inst.PrincessHp.ToString(), RPStageManager.Inst.blockManager.mapData.maxPrincessHp.ToString());
				else                               uiLabelCount.text = string.Format("{0}/{1}", 0, RPStageManager.Inst.blockManager.mapData.maxPrincessHp.ToString());
			}
		}
		else if(eType == E_TYPE.TorchLight)
		{
			if(Mathf.Approximately(m_fValue, uiProgressBar.value))  enabled = false;
		}

		// Shared by all types: this runs only while the bar and the target differ.
		if(!Mathf.Approximately(m_fValue, uiProgressBar.value))
		{
			// The fill sound plays once at the start of each rise and is rearmed in the else
			// branch once the bar has caught up.
			if(isAudioPlay)
			{	
				isAudioPlay = false;

				GSoundManager.Inst.requestCount++;
				GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/Guide fillsup", false);
			}

			float p = uiProgressBar.value;
			// The bar rises by 1.0 per second of frame time. Min both caps it at the target and,
			// when the target is below the bar, drops it straight there, so decreases are instant
			// and increases are animated.
			p += Time.deltaTime * 1.0f;

			p = Mathf.Min(m_fValue, p);
			uiProgressBar.value = p;

			// For clamped types p reaches 1 only when the target itself is 1, which means the goal
			// has been met.
			if(1.0f <= p)
			{
				if(eType == E_TYPE.Summon)
				{
					// With a target of 1.5, once p hits 1.0 the target becomes p minus 1 and the
					// bar becomes 0. Subtracting maxSummon from summonScore makes the next frame's
					// ratio 0.5, so the bar refills to half and summonCount grows by one.
					valueImmediate = p - 1.0f;
					RPStageManager.Inst.summonScore -= RPStageManager.Inst.blockManager.mapData.maxSummon;
					RPStageManager.Inst.summonCount  ++;
					RPStageManager.Inst._ShowGuideFilledUp(eType);
				}
				else if(eType == E_TYPE.Wizard)
				{
					valueImmediate = p - 1.0f;
					RPStageManager.Inst.wizardScore -= RPStageManager.Inst.blockManager.mapData.maxWizard;
					RPStageManager.Inst.wizardCount  ++;
					RPStageManager.Inst._ShowGuideFilledUp(eType);
				}
				else if(eType == E_TYPE.Key)
				{
					GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/GuideIcon (Get key)", false);

					RPStageManager.Inst._ShowGuideFilledUp(eType);
				}
				else 
				{
					RPStageManager.Inst._ShowGuideFilledUp(eType);
					GSoundManager.Inst.Add(RPVoiceList.Inst.rootSFX + "InGame/Guide filled", false);
				}
			}
		}
		else
		{
			// The bar matches the target, so the next rise may play the fill sound again.
			isAudioPlay = true;
		}
	}
}
