/*
 * Owns the game's sounds: one background track, one environment track, and pools of effect sounds
 * keyed by resource path. Add and AddRnd fetch an inactive pooled GSound for the path or create
 * one, apply the stored effect mute flag, loop and delay, then activate it so it plays. A pooled
 * sound that finishes comes back through Remove, which only deactivates it and so frees it for the
 * next request. The mute setters store their flag for sounds made later and apply it to the
 * current ones. FalseAudio fades out the active unpooled sounds under this object, one after
 * another.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GSoundManager : GSingletonMono<GSoundManager> {
	/// <summary>
	/// An inactive entry is free for reuse; destroyed entries compare equal to null and are dropped
	/// when _GetSound finds them.
	/// </summary>
	private Dictionary<string, List<GSound> > sfxSoundList = new Dictionary<string, List<GSound> >();
	private GSound BGM			= null;
	private GSound EVS			= null;
	private bool m_volumeDowned	= false;
	private bool m_IsBGMMute	= false;
	private bool m_IsSFXMute	= false;
	private bool m_IsEVSMute	= false;
	public int requestCount		= 0;

	public bool bgmMute {
		set {
			m_IsBGMMute = value;
			if (null != BGM)
				BGM.mute = value;
		}
	}

	public bool evsMute  {
		set {
			m_IsEVSMute = value;
			if (null != EVS)
				EVS.mute = value;
		}
	}

	public bool sfxMute {
		set {
			m_IsSFXMute = value;
			foreach (KeyValuePair<string, List<GSound> > data in sfxSoundList) {
				for (int n=0, count=data.Value.Count; n<count; ++n) {
					// Inactive pooled sounds are skipped here; Add applies the stored flag when
					// they are reused.
					if (null == data.Value[n] || false == data.Value[n].gameObject.activeSelf)
						continue;
					data.Value[n].mute = value;
				}
			}
		}
	}

	public bool VolumeDowned {
		get { return m_volumeDowned; }
		set {
			if (m_volumeDowned != value) {
				m_volumeDowned	= value;
			}
		}
	}

	public void AddBGM(string strResID, bool isLoop = true, Transform tm = null, float delay = 0.0f, float volume = 0.0f) {
		if (null == tm)
			tm = transform;
		// Parented to this object by default, which lets VolumeDown find it; it has no id, so it
		// is destroyed rather than pooled when a one-shot ends.
		BGM = GSound.Create(Resources.Load(strResID) as AudioClip, isLoop, tm, delay, volume);
		if (null != BGM) {
			BGM.mute = m_IsBGMMute;
			BGM.gameObject.SetActive(true);
		}
	}

	public void AddEVS(string strResID, bool isLoop, Transform tm = null) {
		if (null == tm)
			tm = transform;
		EVS = GSound.Create(Resources.Load(strResID) as AudioClip, isLoop, tm);
		if (null != EVS) {
			EVS.gameObject.tag = "evs";
			EVS.mute = m_IsEVSMute;
			EVS.gameObject.SetActive(true);
		}
	}

	public GSound Add(string strResID, bool IsLoop = false, Transform tmParent = null, float fDelay = 0.0f) {
		if (string.IsNullOrEmpty(strResID))
			return null;

		GSound sound = _GetSound(strResID, IsLoop, tmParent, fDelay);
		if (null != sound) {
			sound.mute			= m_IsSFXMute;
			sound.LOOP			= IsLoop;
			sound.START_DELAY	= fDelay;
			sound.gameObject.SetActive(true);
		}
		return sound;
	}

	public GSound AddRnd(string[] strResID, bool IsLoop = false, Transform tmParent = null, float fDelay = 0.0f) {
		string strAdd = strResID[Random.Range(0, strResID.Length)];
		if (string.IsNullOrEmpty(strAdd))
			return null;

		GSound sound = _GetSound(strAdd, IsLoop, tmParent, fDelay);
		if (null != sound) {
			sound.mute			= m_IsSFXMute;
			sound.LOOP			= IsLoop;
			sound.START_DELAY	= fDelay;
			sound.gameObject.SetActive(true);
		}
		return sound;
	}

	private GSound _GetSound(string strResID, bool IsLoop, Transform tmParent, float fDelay) {
		List<GSound> arraySound	= null;
		if (false == sfxSoundList.TryGetValue(strResID, out arraySound)) {
			arraySound = new List<GSound>();
			sfxSoundList.Add(strResID, arraySound);
		}

		// 1번에 2개이상 사운드 사용 방지
		if(requestCount > 1) {
			// A refused request still leaves behind the list created above for this path.
			requestCount = 0;
			return null;
		}

		int nCount = arraySound.Count;
		// The walk runs from the end so that RemoveAt does not shift entries not yet visited; the
		// first inactive sound found is moved under the new parent and reused.
		while (0 < nCount) {
			GSound sound = arraySound[--nCount];
			if (null == sound) {
				arraySound.RemoveAt(nCount);
				continue;
			}
			if (false == sound.gameObject.activeSelf) {
				sound.transform.parent		= (null == tmParent) ? transform : tmParent;
				sound.transform.position	= (null != tmParent) ? tmParent.position : Vector3.zero;
				return sound;
			}
		}

		GSound newSound = GSound.Create(Resources.Load(strResID) as AudioClip, IsLoop, tmParent, fDelay);
		if (null != newSound) {
			// Setting id marks the sound as pooled, so its Destroy calls Remove instead of
			// destroying it; it is deactivated again because Create left it active, and the caller
			// activates it once it is set up.
			newSound.id					= strResID;
			newSound.transform.parent	= (null == tmParent) ? transform : tmParent;
			newSound.gameObject.SetActive(false);
			arraySound.Add(newSound);
		}
		return newSound;
	}

	public void Remove(GSound sound) {
		if (null == sound)
			return;

		sound.gameObject.SetActive(false);
	}

	public void FalseAudio() {
		StartCoroutine(VolumeDown());
	}

	private IEnumerator VolumeDown() {
		GSound[] arraySound = this.gameObject.GetComponentsInChildren<GSound>();

		for (int i = 0; i < arraySound.Length; i++) {
			// Only active sounds without an id are faded, so pooled effects are left alone;
			// GetComponentsInChildren also skips inactive objects.
			if (arraySound[i].gameObject.activeSelf && null == arraySound[i].id) {
				// With the state set to VolumeControl, GSound.Update records it without any
				// playback call, which also stops its one-shot end check from removing the sound
				// in the middle of the fade.
				arraySound[i].state = GSound.E_STATE.VolumeControl;

				// Volume drops by 0.01 per frame, so a track at 0.9 takes about 90 frames, and
				// each sound is faded only after the one before it.
				while (0 < arraySound[i].audioSource.volume) {
					arraySound[i].audioSource.volume -= 0.01f;
					yield return null;
				}

				Remove(arraySound[i]);
			}
		}
		m_volumeDowned = true;
	}
}
