/*
 * Opens knight guide popups from prefabs under the UI anchors. The keyed guides share one slot,
 * RPStageManager.gameGuide. Each opens only when the slot is empty: it writes its key and
 * localized text, parents the popup with SetPopup, and then runs MuteCheck, which destroys the
 * popup again if the player hid that key. The booster-cancel and add-moves guides skip both checks
 * and overwrite the slot. The world map and reward level guides use their own knightGuide field
 * and open once until it is cleared.
 */
using UnityEngine;
using System;

public class RPShowGuide : GSingletonMono<RPShowGuide>
{
	private RPShowGuideEvent guideEvent;
	private Transform m_PopupTrans;
	public Transform PopupTrans {
		get {
			return m_PopupTrans;
		}
		set {
			m_PopupTrans = value;
		}
	}

	private GameObject knightGuide;
	/// <summary>
	/// Skipped on reward stages and on the rescuer wizard map; otherwise it creates the guide for
	/// the current stage id.
	/// </summary>
	public void OnShowGuide()
	{
		///보상 스테이지, 마녀 발판에서는 가이드 안 나옴
		if(GSingletonMono<RPStageManager>.Inst.isReward == false && RPBlockManager.RescuerWizardMap == false)
			RPUIPopupGuide.Create(GSingletonMono<RPStageManager>.Inst.stageID);
	}

	/// <summary>
	/// Each keyed guide below follows the same path and differs only in its localization key;
	/// nothing happens while another guide sits in the slot.
	/// </summary>
	public void ShowBlockDrogGuide(GameObject go)
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "NotDrag";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);

				SetPopup();

				// SetPopup has already run, so a muted guide is parented and then destroyed; the
				// sound plays only when the guide stays.
				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	public void WizardAttackGuide()
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "WizardAttackGuide";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);

				SetPopup();

				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	public void ShowCreateFoot()
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "Cant make footstep";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);

				SetPopup();

				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	public void ShowFoot()
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "Show footstep";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);

				SetPopup();

				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	public void KeyBelongToKnight()
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "Key belong to knight";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);
				
				SetPopup();

				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	public void MoveSelectOverlap()
	{
		if(RPStageManager.gameGuide == null)
		{
			if(null != (RPStageManager.gameGuide = CreateGuidePopup()))
			{
				guideEvent = RPStageManager.gameGuide.GetComponent<RPShowGuideEvent>();
				guideEvent.key = "SelectChar";
				guideEvent.GuideKey.text = Localization.Get(guideEvent.key);

				SetPopup();

				if(MuteCheck() == false)
				{
					GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
				}
			}
		}
	}

	/// <summary>
	/// Loads the shared instant guide prefab and drops the (Clone) suffix from its name.
	/// </summary>
	GameObject CreateGuidePopup()
	{
		GameObject go;
		go = Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (Instant)")) as GameObject;
		go.name = "Knight Guide (Instant)";

		return go;
	}

	/// <summary>
	/// Compares the current key against the six hidden-guide slots stored for the user; on a match
	/// it destroys the popup and clears the slot so later guides can open.
	/// </summary>
	bool MuteCheck()
	{
		for(int i = 0; i < 6; i++)
		{
			if(GSingletonMono<RPUserManager>.Inst.GetKnightGuideHide(i) == guideEvent.key.ToString())
			{
				UnityEngine.Object.Destroy(RPStageManager.gameGuide);
				RPStageManager.gameGuide = null;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires gameGuide to be set and the anchor path to exist in the scene; the popup is
	/// centered at unit scale.
	/// </summary>
	public void SetPopup()
	{
		PopupTrans = RPStageManager.gameGuide.transform;
		PopupTrans.parent = GameObject.Find("UI Root Pop/Panel (UI)/KnightGuide/Anchor").transform;
		PopupTrans.localPosition = Vector3.zero;
		PopupTrans.localScale = Vector3.one;
	}

	/// <summary>
	/// Plays the sound and replaces the slot reference without checking for an existing guide or a
	/// muted key.
	/// </summary>
	public void ShowItemCancleGuide()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
		
		RPStageManager.gameGuide = Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (CancelBooster)")) as GameObject;

		SetPopup();
	}

	public void ShowLackMoveGuide()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );

		RPStageManager.gameGuide = Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (AddMoves)")) as GameObject;

		SetPopup();
	}

	/// <summary>
	/// The sound plays on every call, but the popup is built only while knightGuide is null; its
	/// anchor path differs from the one SetPopup uses.
	/// </summary>
	public void ShowWorldChanged()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );

		if(knightGuide == null)
		{
			knightGuide = Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (Worldmap)")) as GameObject;

			Transform Rpop = knightGuide.transform;
			Rpop.parent = GameObject.Find("UI Root Pop/KnightGuide/Anchor").transform;
			Rpop.localPosition = Vector3.zero;
			Rpop.localScale = Vector3.one;
		}
	}

	public void ShowRewardLevel()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "InGame/Knight Guide", false );
		
		if(knightGuide == null)
		{
			knightGuide = Instantiate(Resources.Load("Prefabs_v2/Popup/Guide/Knight Guide (RewardLevel)")) as GameObject;
			
			Transform Rpop = knightGuide.transform;
			Rpop.parent = GameObject.Find("UI Root Pop/KnightGuide/Anchor").transform;
			Rpop.localPosition = Vector3.zero;
			Rpop.localScale = Vector3.one;
		}
	}
}
