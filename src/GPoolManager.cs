/*
 * Keeps one pool per resource ID and creates each pool the first time Add or PreLoad asks for that
 * ID. Delete sends objects back to their pool. When a hammer or sword action, a boss move or the
 * summon-item state is active, Delete first spawns a break effect and a landing effect at the
 * block's position.
 */
using UnityEngine;
using Kakera;

using System.Collections.Generic;

public class GPoolManager : GSingletonMono<GPoolManager>
{
    private Animator DeleteEffect;

    /// <summary>
    /// Keyed by resource ID, and that same ID is passed on to every GPool call for that pool.
    /// </summary>
    Dictionary<string, GPool> m_hashPool = new Dictionary<string, GPool>();
	
	public GameObject Add(string strResID, Transform tmParent)
    {
        GPool pool = null;

        if (!m_hashPool.TryGetValue(strResID, out pool))
        {
            pool = new GPool();
            m_hashPool.Add(strResID, pool);
        }

        return pool.Add(strResID, tmParent);
    }

    public void PreLoad(string strResID, int nCount)
    {
        GPool pool = null;

        if (!m_hashPool.TryGetValue(strResID, out pool))
        {
            pool = new GPool();
            m_hashPool.Add(strResID, pool);
        }

        // A count of zero or less preloads nothing, but the empty pool stays registered. Preloaded
        // objects are given this manager's transform.
        for (int i = 0; i < nCount; ++i)
        {
            pool.PreLoad(strResID, transform);
        }
    }

	public void Delete(GameObject go)
	{
		// The object must carry both GPoolResID and RPBlock. blockId picks the break-effect prefab
		// by its name suffix.
		string strResID = go.GetComponent<GPoolResID>().id;
        int blockId = go.GetComponent<RPBlock>().m_nID;
        int randNum = 0;
		GPool pool = null;
        GameObject effect = null;
        GameObject LandEffect = null;
        List<GameObject> objectList = new List<GameObject>() ;
        UISprite blockSprite = null;
        UISprite effectSprite = null;
        UISprite landEffectSprite = null;
        // An ID with no pool makes this a no-op, with no effect and no return to a pool.
        if (m_hashPool.TryGetValue(strResID, out pool))
        {
            if (GSingletonMono<RPStageManager>.Inst.HammerProc || GSingletonMono<RPStageManager>.Inst.SwordProc || BossStatusManager.BossMove || GSingletonMono<RPStageManager>.Inst.m_eState == RPStageManager.E_STATE.UseItemSummon)
            {
                // The hammer and sword flags are cleared here, so each applies to one deletion
                // only. The boss-move and summon states are left as they are.
                GSingletonMono<RPStageManager>.Inst.HammerProc = false;
                GSingletonMono<RPStageManager>.Inst.SwordProc = false;

                effect = Instantiate(Resources.Load("Prefabs_v2/Fx/Fx-Block-Object" + blockId)) as GameObject;
                objectList.Add(effect);
                Transform effTransform = effect.transform;
                effTransform.parent = go.gameObject.transform.parent;
                effTransform.localPosition = go.gameObject.transform.localPosition;
                effTransform.localScale = go.gameObject.transform.localScale;
                effectSprite = effect.GetComponentInChildren<UISprite>();

                blockSprite = go.gameObject.GetComponentInChildren<UISprite>();

                // The land effect draws at block depth + 1 and the break effect at + 2, so the
                // break effect shows on top.
                effectSprite.depth = blockSprite.depth + 2;

                // Integer Random.Range excludes its upper bound, so randNum is 1 to 4 and picks
                // one of four land prefabs.
                randNum = Random.Range(1,5);
                LandEffect = Instantiate(Resources.Load("Prefabs_v2/Fx/Fx-Block-Land"+randNum)) as GameObject;
                objectList.Add(LandEffect);
                LandEffect.transform.parent = go.transform.parent ;
                LandEffect.transform.localPosition = go.gameObject.transform.localPosition;
                LandEffect.transform.localScale = go.gameObject.transform.localScale;
                landEffectSprite = LandEffect.GetComponentInChildren<UISprite>();
                landEffectSprite.depth = blockSprite.depth + 1;
            }

            // Runs whether or not effects were spawned.
            pool.Delete(go, transform);
        }
	}
}
