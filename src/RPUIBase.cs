/*
 * A popup base class that caches one instance per subclass and applies the user's SFX mute to
 * child sounds on enable. _CreatePopup instantiates a popup and registers an object to hide, and
 * OnDisable shows those objects again and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RPUIBase<T> : MonoBehaviour where T : RPUIBase<T>
{
	static T g_Instance;

	public static T Inst
	{
		get
		{
			if (g_Instance == null)
			{
				// Unity's null check also treats a destroyed instance as null, so the cache is
				// refilled by searching the scene.
				g_Instance = FindObjectOfType<T>();
			}

			return g_Instance;
		}
	}

	protected List<GameObject> m_listHide = new List<GameObject>(); // 같이 Hide할 GameObject List

	UIPlaySound[] m_uiPlaySound;
	AudioSource[] m_audioSource;
	public bool sfxMute
	{
		set
		{
			// This uses the arrays Awake fills, so setting the property before Awake throws.
			for (int i = 0; i < m_uiPlaySound.Length; ++i)
			{
				m_uiPlaySound[i].volume = value ? 0f : 1f;
			}

			for (int i = 0; i < m_audioSource.Length; ++i)
			{
				m_audioSource[i].mute = value;
			}
		}
	}

	// 팝업 프리팹을 만들어 팝업 패널 밑에 붙이고, goHide 는 팝업이 닫힐 때까지 숨긴다.
	protected static GameObject _CreatePopup(string strResID, GameObject goHide)
	{
		GSingletonMono<GSoundManager>.Inst.Add(GSingletonMono<RPVoiceList>.Inst.rootSFX + "BasicPopout");

		GameObject go = Instantiate(Resources.Load(strResID)) as GameObject;

		Transform tm = go.transform;
		tm.parent = GameObject.Find("Blur UI Root/Panel (Blur UI)").transform;
		tm.localPosition = Vector3.zero;
		tm.localScale = Vector3.one;

		if (null != goHide)
		{
			// The prefab root must carry a T component, or GetComponent returns null and this line
			// throws.
			go.GetComponent<T>().m_listHide.Add(goHide);
			goHide.SetActive(false);
		}

		return go;
	}

	public virtual void Awake()
	{
		m_uiPlaySound = GetComponentsInChildren<UIPlaySound>();
		m_audioSource = GetComponentsInChildren<AudioSource>();
    }

	public virtual void OnEnable()
	{
		sfxMute = GSingletonMono<RPUserManager>.Inst.isSFXMute;

		int nCount = m_listHide.Count;
		// Walks the list backwards so RemoveAt does not shift entries still to be visited. Null or
		// already inactive objects are dropped, and active ones are hidden.
		while (nCount > 0)
		{
			GameObject goHide = m_listHide[--nCount];
			if (goHide == null || !goHide.activeSelf)
				m_listHide.RemoveAt(nCount);
			else
				goHide.SetActive(false);
		}
	}

	public virtual void OnDisable()
	{
		if (m_listHide.Count > 0)
		{
			for (int i = 0, max = m_listHide.Count; i < max; ++i)
			{
				if (m_listHide[i] != null)
					m_listHide[i].SetActive(true);
			}

			m_listHide.Clear();
		}
	}
}
