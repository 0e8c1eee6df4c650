/*
 * Keeps a queue of inactive GameObjects for reuse instead of destroying them. Add takes a queued
 * object through _Dequeue or instantiates the resource and tags it with a GPoolResID holding its
 * ID. Delete deactivates an object and queues it again, and PreLoad fills the queue ahead of use.
 * Destroy destroys only the objects still queued, not ones handed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPool {

	private Queue<GameObject> m_queueFree;

    public GPool() {
        m_queueFree = new Queue<GameObject>();
    }

    // 삭제 함수
	public void Destroy() {
		while(0 < m_queueFree.Count) {
			GameObject go = m_queueFree.Dequeue();
			
			if(null != go) {
				GameObject.Destroy(go);
			}
		}
	}

    // 풀에서 오브젝트를 딸려오기
    public GameObject Add(string strResID, Transform tmParent) {
        // _Dequeue returns any queued object whatever strResID asks for, so one pool should hold
        // objects of a single resource.
        GameObject ret = _Dequeue();
        if(null == ret) {
            ret = Object.Instantiate(Resources.Load(strResID)) as GameObject;
            GPoolResID poolResID = ret.AddComponent<GPoolResID>();
            poolResID.id = strResID;
        }

        Transform tm = ret.transform;

        tm.parent = tmParent;
        tm.localPosition = Vector3.zero;
        tm.localRotation = Quaternion.identity;
        tm.localScale = Vector3.one;
        // Returned inactive after its transform is reset, so the caller activates it when ready.
        ret.SetActive(false);

        return ret;
    }

    // 데이터 사전로드
    public void PreLoad(string strResID, Transform tmParent) {
        GameObject ret = Object.Instantiate(Resources.Load(strResID)) as GameObject;
        GPoolResID poolResID = ret.AddComponent<GPoolResID>();
        poolResID.id = strResID;
        ret.transform.parent = tmParent;
        ret.SetActive(false);

        m_queueFree.Enqueue(ret);
    }

    // 풀에 넣기
    public void Delete(GameObject go, Transform tmParent) {
       go.SetActive(false);
       m_queueFree.Enqueue(go);
    }

    // 내부 함수
    private GameObject _Dequeue() {
        GameObject ret = null;

        // Skips null entries left by objects destroyed while queued, and returns null only once
        // the queue is empty.
        while(0 < m_queueFree.Count) {
            ret = m_queueFree.Dequeue();

            if (null != ret)
                return ret;
        }
        return null;
    }
    //
}
