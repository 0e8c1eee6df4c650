/*
 * Runs the world-map options popup: Create instantiates the prefab under the blur UI panel, Start
 * syncs the sound toggles and the safe-area anchor, and button handlers change mute flags,
 * language, coupons, cloud saves and game-service screens. Every setting change is written to the
 * user-manager singleton and then persisted through the player-prefs singleton. Game-service
 * actions share one login-retry path: an unauthenticated request stores itself in m_callbackLogin,
 * starts login, and is re-run by OnGameServieLoginCB on success. Cloud load and save go through
 * the world-map status confirm popup, then report success or failure through the shared
 * cloud-state singleton before the cloud service popup is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class RPUISubMenu : RPUIBase<RPUISubMenu>
{
    public UIToggle uiToggleFXSound;
    public UIToggle uiToggleBGM;
	public UIToggle uiToggleEVS;

	public GameObject btnCoupon;
	public GameObject btnRestore;

	[Header("----------")]
	public GameObject uiSubLanguage;
    public GameObject uiSubCoupon;
	public UIInput uiInput;
	public GameObject Loading;

	/// <summary>
	/// Set by Create to the most recently instantiated popup object.
	/// </summary>
	public static GameObject go;

	/// <summary>
	/// Pending game-service action to re-run after a successful login; only the latest request is
	/// kept, and it is not cleared after it runs.
	/// </summary>
	Action m_callbackLogin = null;

	[Header("- SafeArea -")]
	public UIWidget uiGameservide;
	/// <summary>
	/// Filled by the coupon callback with the name and amount of each granted reward;
	/// Dictionary.Add throws on a repeated key, so each case adds every key at most once.
	/// </summary>
	public Dictionary<string, int> getRewards = new Dictionary<string,int>();

	void Start()
	{
		ApplySafeArea();

		// A toggle value of true means the channel is muted; the OnClick handlers copy the value
		// back the same way.
		uiToggleFXSound.value = GSingletonMono<RPUserManager>.Inst.isSFXMute;
		uiToggleBGM.value = GSingletonMono<RPUserManager>.Inst.isBGMMute ;
		uiToggleEVS.value = GSingletonMono<RPUserManager>.Inst.isEVSMute ;

		uiInput.label.text = Localization.Get("InputCoupon", true);

		// The restore button is always hidden when the menu opens, so OnClickRestore is reachable
		// only if something re-enables it.
		btnRestore.SetActive(false);

		// Registers the local game-services player identifier with the manager that OnCouponCheck
		// later calls.
		GSingletonMono<RPIgawManager>.Inst.SetUserID(((User)NPBinding.GameServices.LocalUser).Identifier);
	}

	public static void Create()
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout");

		// Loads the option popup prefab from Resources; if the path is missing, Instantiate
		// receives null and throws.
		go = Instantiate(Resources.Load("Prefabs_v2/Popup/Worldmap/Worldmap(Option)")) as GameObject;
		Transform tr = go.transform;
		
		// Parenting under the blur panel and then resetting local position and scale keeps the
		// popup centred at 1:1 whatever the parent's transform.
		tr.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;

		go.SetActive(true);
	}

	public void OnClickClose()
	{
		Destroy(this.gameObject);
	}

	void Update()
	{
		// Escape (also the Android back key) closes the menu unless the cloud confirm popup is
		// showing, so back dismisses only the topmost popup.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.isActiveAndEnabled)
			{
				OnClickClose();
			}
		}
	}

    public void OnClickQuit()
    {
        RPChangeScene.RunIntro(true);
    }

    public void OnClickAppQuit()
    {
        Application.Quit();
    }

    public void ButtonSoundPlay()
    {
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
    }

    public void OnClickFXSound()
    {
        // Toggle value true stores a muted SFX flag, which is saved immediately.
        GSingletonMono<RPUserManager>.Inst.isSFXMute = uiToggleFXSound.value;
        GSingletonMono<RPPlayerPrefs>.Inst.SaveSFX();
    }

	public void OnClickEVSSound()
	{
		GSingletonMono<RPUserManager>.Inst.isEVSMute = uiToggleEVS.value;
		GSingletonMono<RPPlayerPrefs>.Inst.SaveEVS();
		// Pushes the new flag onto the tagged audio sources already in the scene right away.
		EVSMuteSetting();
	}

    public void OnClickBGM()
    {
        GSingletonMono<RPUserManager>.Inst.isBGMMute = uiToggleBGM.value;

		GSingletonMono<RPPlayerPrefs>.Inst.SaveBGM(); 
    }

	public void EVSMuteSetting()
	{
		// Affects every object tagged "evs" at call time; each must carry an AudioSource, because
		// GetComponent returns null otherwise and the mute assignment throws.
		GameObject[] evsObjects = GameObject.FindGameObjectsWithTag("evs");

		for(int idx = 0; idx < evsObjects.Length; ++idx)
		{
			AudioSource evsAudio = evsObjects[idx].GetComponent<AudioSource>();

			evsAudio.mute = GSingletonMono<RPUserManager>.Inst.isEVSMute;
		}
	}

	public void OnChangeLang(string Nation)
	{
		string[] sNation;
		// The language code is the third space-separated token, so "a b JA" selects JA; a string
		// with fewer than three tokens throws IndexOutOfRangeException.
		sNation = Nation.Split(' ');

		switch(sNation[2])
		{
		case "KO":
			GSingletonMono<RPUserManager>.Inst.myLanguage = "KO";
			Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			break;
		case "EN":
			GSingletonMono<RPUserManager>.Inst.myLanguage = "EN";
			Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			break;
		case "JA":
			GSingletonMono<RPUserManager>.Inst.myLanguage = "JA";
			Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			break;
		case "TH":
			GSingletonMono<RPUserManager>.Inst.myLanguage = "TH";
			Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			break;
		// Any code other than KO, EN, JA or TH falls back to EN and is saved like the others.
		default:
			GSingletonMono<RPUserManager>.Inst.myLanguage = "EN";
			Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;
			GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
			break;

		}

	}

	public void ApplySafeArea()
	{
		// Adds the screen's bottom safe-area inset (in pixels) to the anchor's current absolute
		// offset, so offset 20 with an inset of 34 becomes 54; calling this twice would add the
		// inset twice.
		int baseVal = uiGameservide.bottomAnchor.absolute;
		float offset = Screen.safeArea.min.y;

		// With no bottom inset, the anchor is left exactly as authored in the prefab.
		if(!Mathf.Approximately (offset, 0f))
		{
			// Relative 0 ties the anchor to the target's bottom edge, and the absolute value
			// carries the shifted offset.
			uiGameservide.bottomAnchor.Set (0f, (baseVal + Screen.safeArea.min.y) );
		}
	}

	public void OnAchivement()
	{
		// When unauthenticated, remembers this method, starts login and returns;
		// OnGameServieLoginCB calls it again after login, when this check passes.
		if (!GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
		{
			m_callbackLogin = OnAchivement;
			
			GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}
		
		GSingletonMono<GVBGameServicesManager>.Inst.ShowAchievementsUI();
	}

	public void OnLeaderBoard()
	{
		if (!GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
		{
			m_callbackLogin = OnLeaderBoard;
			
			GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}

		// Opens the board registered under the global ID "Leaderboard".
		GSingletonMono<GVBGameServicesManager>.Inst.ShowLeaderboardUIWithGlobalID("Leaderboard");
	}
	
	void OnGameServieLoginCB(bool success, string error)
	{
		// A failed login drops the pending request silently; the error text is ignored.
		if (success && m_callbackLogin != null)
		{
			m_callbackLogin();
		}
	}

	public void OnCouponCheck()
    {
		// Sends the input label's current text as the coupon code; the result arrives in
		// OnIGAWorksCouponCB.
		GSingletonMono<RPIgawManager>.Inst.CheckCoupon(OnIGAWorksCouponCB, uiInput.label.text);
    }

	public void OnIGAWorksCouponCB(bool error, string msg, int itemKey, string itemName, long quantity)
	{
		// Destroy is deferred to the end of the frame, so the rest of this callback still runs
		// after the popup is scheduled for removal.
		if(error)
		{
			Destroy(this.gameObject);
			// Opens the error popup with the server message only if one is not already open.
			if(null == RPUICouponWrong.go)
			{
				RPUICouponWrong.Create(msg);
			}
		}
		else
		{
			Destroy(this.gameObject);

			// quantity picks a reward bundle with case = quantity - 1, so quantity 16 runs case 15
			// (15 hearts, 230 gold, 12 of each item). The range check also keeps the long-to-int
			// cast in range. Quantities outside 1 to 18, or with no matching case, grant nothing.
			if(1 <= quantity && 18 >= quantity)
			{
				switch((int)quantity-1)
				{
				// Each case updates the in-memory values, records them in getRewards, then calls
				// the matching Save method for each changed value.
				case 0:
					GSingletonMono<RPUserManager>.Inst.heart += 1;
					GSingletonMono<RPUserManager>.Inst.gold += 1;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 1, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 1, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 1, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 1, true);
					getRewards.Add("Heart", 1);
					getRewards.Add("Gold", 1);
					getRewards.Add("Hammer", 1);
					getRewards.Add("Sword", 1);
					getRewards.Add("Summon", 1);
					getRewards.Add("Sleep", 1);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 2:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.gold += 250;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 2, true);
					getRewards.Add("Heart", 5);
					getRewards.Add("Gold", 250);
					getRewards.Add("Hammer", 2);
					getRewards.Add("Sword", 2);
					getRewards.Add("Summon", 2);
					getRewards.Add("Sleep", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 3:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 2, true);
					getRewards.Add("Heart", 5);
					getRewards.Add("Hammer", 2);
					getRewards.Add("Summon", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					break;
				case 4:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.gold += 50;
					getRewards.Add("Heart", 5);
					getRewards.Add("Gold", 50);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					break;
				case 5:
					GSingletonMono<RPUserManager>.Inst.heart += 10;
					getRewards.Add("Heart", 10);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					break;
				case 6:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 2, true);
					getRewards.Add("Heart", 5);
					getRewards.Add("Sword", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					break;
				case 7:
					GSingletonMono<RPUserManager>.Inst.heart += 3;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 2, true);
					getRewards.Add("Heart", 3);
					getRewards.Add("Hammer", 2);
					getRewards.Add("Sword", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					break;
				case 8:
					GSingletonMono<RPUserManager>.Inst.heart += 1;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 2, true);
					getRewards.Add("Heart", 1);
					getRewards.Add("Hammer", 2);
					getRewards.Add("Sword", 2);
					getRewards.Add("Summon", 2);
					getRewards.Add("Sleep", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 9:
					GSingletonMono<RPUserManager>.Inst.heart += 3;
					GSingletonMono<RPUserManager>.Inst.gold += 30;
					getRewards.Add("Heart", 3);
					getRewards.Add("Gold", 30);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					break;
				case 10:
					GSingletonMono<RPUserManager>.Inst.heart += 10;
					GSingletonMono<RPUserManager>.Inst.gold += 70;
					getRewards.Add("Heart", 10);
					getRewards.Add("Gold", 70);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					break;
				case 11:
					GSingletonMono<RPUserManager>.Inst.heart += 1;
					getRewards.Add("Heart", 1);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					break;
				case 12:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.gold += 50;
					getRewards.Add("Heart", 5);
					getRewards.Add("Gold", 50);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					break;
				case 13:
					GSingletonMono<RPUserManager>.Inst.gold += 100;
					getRewards.Add("Gold", 100);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					break;
				case 14:
					GSingletonMono<RPUserManager>.Inst.heart += 5;
					GSingletonMono<RPUserManager>.Inst.gold += 30;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 2, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 2, true);
					getRewards.Add("Heart", 5);
					getRewards.Add("Gold", 30);
					getRewards.Add("Hammer", 2);
					getRewards.Add("Sword", 2);
					getRewards.Add("Summon", 2);
					getRewards.Add("Sleep", 2);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 15:
					GSingletonMono<RPUserManager>.Inst.heart += 15;
					GSingletonMono<RPUserManager>.Inst.gold += 230;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 12, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 12, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 12, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 12, true);
					getRewards.Add("Heart", 15);
					getRewards.Add("Gold", 230);
					getRewards.Add("Hammer", 12);
					getRewards.Add("Sword", 12);
					getRewards.Add("Summon", 12);
					getRewards.Add("Sleep", 12);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 16:
					GSingletonMono<RPUserManager>.Inst.heart += 30;
					GSingletonMono<RPUserManager>.Inst.gold += 600;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 15, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 15, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 15, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 15, true);
					getRewards.Add("Heart", 30);
					getRewards.Add("Gold", 600);
					getRewards.Add("Hammer", 15);
					getRewards.Add("Sword", 15);
					getRewards.Add("Summon", 15);
					getRewards.Add("Sleep", 15);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				case 17:
					GSingletonMono<RPUserManager>.Inst.heart += 15;
					GSingletonMono<RPUserManager>.Inst.gold += 1500;
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Hammer, 20, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sword, 20, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Summon, 20, true);
					GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 20, true);
					getRewards.Add("Heart", 15);
					getRewards.Add("Gold", 1500);
					getRewards.Add("Hammer", 20);
					getRewards.Add("Sword", 20);
					getRewards.Add("Summon", 20);
					getRewards.Add("Sleep", 20);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveHeart();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveGold();
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Hammer);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sword);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Summon);
					GSingletonMono<RPPlayerPrefs>.Inst.SaveItem(RPCSVItem.E_ITEM.Sleep);
					break;
				}
			}

			// The reward popup opens on any successful result, even when no bundle matched.
			if(null == RPUICouponReward.go)
			{
				RPUICouponReward.Create();
			}
		}
	}

	public void OnClickLoad()
	{
		// Sets the shared popup type before showing the confirm popup, which is handed LoadCloud
		// as its load callback.
		GSingletonMono<RPUIPopupCloudState>.Inst.type = RPUIPopupCloudState.E_TYPE.Load;
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.cbLoad = LoadCloud;
		
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.lbCloudMsg.text = Localization.Get ("LoadCloud");
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.gameObject.SetActive(true);
	}
	
	public void OnClickSave()
	{
		// Same as OnClickLoad, but it sets the Save type and hands over SaveCloud as the save
		// callback.
		GSingletonMono<RPUIPopupCloudState>.Inst.type = RPUIPopupCloudState.E_TYPE.Save;
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.cbSave = SaveCloud;
		
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.lbCloudMsg.text = Localization.Get ("SaveCloud");
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudConfirm.gameObject.SetActive(true);
	}
	
	public void LoadCloud()
	{
		// Same login-retry path as OnAchivement: after a successful login, this method runs again.
		if (!GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
		{
			m_callbackLogin = LoadCloud;
			
			GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}
		
		// The loading overlay stays on until OnCloudCB hides it.
		Loading.SetActive(true);
		GSingletonMono<RPStorage>.Inst.LoadCloud(OnCloudCB);
	}
	
	public void SaveCloud()
	{
		if (!GSingletonMono<GVBGameServicesManager>.Inst.authenticated)
		{
			m_callbackLogin = SaveCloud;
			
			GSingletonMono<GVBGameServicesManager>.Inst.Login(OnGameServieLoginCB);
			return;
		}
		
		Loading.SetActive(true);
		GSingletonMono<RPStorage>.Inst.SaveCloud(OnCloudCB);
	}
	
	void OnCloudCB(bool success)
	{
		// Hides this menu rather than destroying it, and records the result in the shared
		// cloud-state singleton before activating the cloud service popup.
		Loading.SetActive(false);
		this.gameObject.SetActive(false);
		
		if(success)
		{
			GSingletonMono<RPUIPopupCloudState>.Inst.state = RPUIPopupCloudState.E_STATE.Success; 
			
		}
		else
		{
			GSingletonMono<RPUIPopupCloudState>.Inst.state = RPUIPopupCloudState.E_STATE.Fail; 
			
		}
		
		RPUIBase<RPUIWorldMapStatus>.Inst.uiPopupCloudService.gameObject.SetActive(true);
	}

	public void OnRemoveAds()
	{
		OnClickClose();
		// OnClickClose only schedules destruction, so the remove-ads popup is created in the same
		// frame.
		RPUIPopupRemoveAds.Create();
	}

	public void OnClickRestore()
	{
		Loading.SetActive(true);
		// OnBillingRestoreCB clears the loading overlay whatever the transaction state or restored
		// count.
		GSingletonMono<GVBBillingManager>.Inst.Restore(OnBillingRestoreCB);
	}

	void OnBillingRestoreCB(eBillingTransactionState state, int restoredCount)
	{
		Loading.SetActive(false);
	}
}
