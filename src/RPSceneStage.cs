public class RPSceneStage : UnityEngine.MonoBehaviour
{
  public UIWidget widgetTop;
  public UIWidget widgetBottom;
  #region UNITY_ENGIN
  private void Awake()
  {
    int nTopAbs = widgetTop.topAnchor.absolute;
    int nBottomAbs = widgetBottom.bottomAnchor.absolute;
    float fStart = UnityEngine.Screen.safeArea.yMax - UnityEngine.Screen.height;
    if(!UnityEngine.Mathf.Approximately(fStart, 0))
    {
      widgetTop.topAnchor.Set(1, nTopAbs + fStart);
      widgetBottom.bottomAnchor.Set(0, nBottomAbs + UnityEngine.Screen.safeArea.min.y);
    }
  }

  private void Update()
  {
    // esc code setting
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
    {
      if ((RPStageManager.E_STATE.UseItemHammer == GSingletonMono<RPStageManager>.Inst.m_eState && false == GSingletonMono<RPStageManager>.Inst.BreakItemUse) ||
           (RPStageManager.E_STATE.UseItemSummon == GSingletonMono<RPStageManager>.Inst.m_eState && false == GSingletonMono<RPStageManager>.Inst.SummonsInUse) ||
             (RPStageManager.E_STATE.UseItemSleep == GSingletonMono<RPStageManager>.Inst.m_eState && false == GSingletonMono<RPStageManager>.Inst.ItemInUse) ||
               (RPStageManager.E_STATE.UseItemSword == GSingletonMono<RPStageManager>.Inst.m_eState && false == GSingletonMono<RPStageManager>.Inst.BreakItemUse))
      {
        GSingletonMono<RPStageManager>.Inst.ItemUseCancel();
      }
      else
      {
        OnClickPause();
      }
    }

#if UNITY_EDITOR
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha1))
    {
      GSingletonMono<RPUserManager>.Inst.UpdateItem(RPCSVItem.E_ITEM.Sleep, 10, true);
    }
#endif

    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A))
    {
      GSingletonMono<RPUserManager>.Inst.myLanguage = "KO";
      Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;

      GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
    }
    
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.S))
    {
      GSingletonMono<RPUserManager>.Inst.myLanguage = "EN";
      Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;

      GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
    }
    
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D))
    {
      GSingletonMono<RPUserManager>.Inst.myLanguage = "JA";
      Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;

      GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
    }
    
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F))
    {
      GSingletonMono<RPUserManager>.Inst.myLanguage = "TH";
      Localization.language = GSingletonMono<RPUserManager>.Inst.myLanguage;

      GSingletonMono<RPPlayerPrefs>.Inst.SaveLang();
    }
  }
  #endregion

  public void OnClickSkip()
  {
    GSingletonMono<RPStageManager>.Inst.m_eState = RPStageManager.E_STATE.Success;
  }

  public void OnClickPause()
  {
    if (!GSingletonMono<RPStageManager>.Inst.isSuccess && null == RPUIBase<RPUIPopupGuide>.Inst &&
      null == RPUIBase<RPUIPopupPause>.Inst && null == RPUIBase<RPUIPopupBuyItem>.Inst && null == RPUIBase<RPUILevelFail>.Inst && 
      null == RPUIBase<RPUIPopupSleepPillDisable>.Inst && null == RPUIBase<RPUIPopupItemCancle>.Inst && null == RPStageManager.gameGuide)
    {
      RPUIPopupPause.Create();
    }
  }
}
