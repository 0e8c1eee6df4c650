/*
 * Shows the coupon reward popup. Create loads the prefab under the blur UI panel and fills it with
 * one row per reward from the submenu's reward list, and OK, close or Escape destroy it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPUICouponReward : RPUIBase<RPUICouponReward>
{    
    public static GameObject go;
    public UITable uItable;

    public static void Create()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout");

        go = Instantiate(Resources.Load("Prefabs_v2/Popup/Coupon/Coupon (Reward)")) as GameObject;

        Transform tm = go.transform;
        tm.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
        tm.localPosition = Vector3.zero;
        tm.localScale = Vector3.one;

        RPUICouponReward.Inst.AddGoods();

        go.SetActive(true);
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnClose();
		}
	}

    public void AddGoods()
    {
        foreach(KeyValuePair<string, int>kvReward in RPUISubMenu.Inst.getRewards)
        {
            GameObject go = Instantiate(Resources.Load("Prefabs_v2/Popup/Coupon/RewardList")) as GameObject;
            Transform tm = go.GetComponent<Transform>();
            tm.parent = uItable.transform;
            tm.localPosition = Vector3.zero;
            tm.localScale = Vector3.one;
            UILabel lb = go.GetComponentInChildren<UILabel>();
            UISprite sp = go.GetComponentInChildren<UISprite>();
            // E.g. key "Gold" with value 100 gives a sprite named "Item-Gold" and a label of the
            // localized key followed by " x 100".
            lb.text = string.Format("{0} x {1}",Localization.Get(kvReward.Key, true), kvReward.Value);
            sp.spriteName = string.Format("Item-{0}", kvReward.Key);
        }

        // Lays the rows out once, after all are parented under the table; until then every row
        // sits at zero local position.
        uItable.Reposition();
    }

    public void OnClickOK()
    {
        Destroy(gameObject);
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }

    public void ButtonSoundPlay()
    {
        GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "Button (Popup)");
    }
}
