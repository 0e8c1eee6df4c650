/*
 * Plays one audio clip on its own AudioSource and retires itself when the clip is done. Create
 * builds the object inactive, fills in the clip, loop and delay fields and a volume chosen by the
 * first word of the clip name, then activates it so OnEnable copies those fields to the source.
 * Each frame, Update compares the requested state with the state it last applied and issues Play,
 * Stop or Pause once per change, waiting START_DELAY seconds before a Play. When a one-shot clip
 * ends, Destroy removes the object, or hands it back to GSoundManager if an id was set.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Rescue/Sound")]
public class GSound : MonoBehaviour {
	public enum E_STATE {
		Play,
		Stop,
		Pause,
		Resume,
		VolumeControl,
		Total
	}

	public AudioClip AUDIOCLIP;
	public bool LOOP;
	public float START_DELAY = 0.0f;

	private GPoolResID m_poolID			= null;
	private AudioSource m_audioSource	= null;
	/// <summary>
	/// Requested state; m_eNow holds the state last applied, and Total there means nothing is
	/// applied yet, so enabling the object again plays the clip again.
	/// </summary>
	private E_STATE m_eState			= E_STATE.Play;
	private E_STATE m_eNow				= E_STATE.Total;
	private float m_fDelay				= 0.0f;
	private bool m_IsMute				= false;
	private float m_fSpatialBlend		= 1.0f;

	public E_STATE state {
		get { return m_eState; }
		set { m_eState = value; }
	}

	public AudioSource audioSource {
		get {
			// The AudioSource is added and stopped on first use, so later reads reuse the same
			// component.
			if (null == m_audioSource) {
				if (null != (m_audioSource = gameObject.AddComponent<AudioSource>())) {
					m_audioSource.Stop();
				}
			}
			return m_audioSource;
		}
	}

	/// <summary>
	/// A non-null id marks this sound as pooled; Destroy reads it to choose between destroying the
	/// object and returning it to the manager.
	/// </summary>
	public string id {
		get { return (null == m_poolID) ? null : m_poolID.id; }
		set {
			if (null == m_poolID) {
				m_poolID = gameObject.AddComponent<GPoolResID>();
			}
			m_poolID.id = value;
		}
	}

	public bool mute {
		set {
			m_IsMute = value;
			if (null == audioSource)
				return;
			audioSource.mute = m_IsMute;
		}
	}

	void OnEnable() {
		if (null == audioSource)
			return;

		audioSource.clip				= AUDIOCLIP;
		audioSource.mute				= m_IsMute;
		audioSource.bypassEffects		= false;
		audioSource.playOnAwake			= false;
		audioSource.loop				= LOOP;
		audioSource.spread				= 0.0f;
		audioSource.minDistance			= 0.0f;
		audioSource.maxDistance			= 1.2f;
		audioSource.panStereo			= 0.0f;
		audioSource.rolloffMode			= AudioRolloffMode.Linear;
		audioSource.spatialBlend		= m_fSpatialBlend;
	}

	void OnDisable() {
		m_eNow		= E_STATE.Total;
		m_fDelay	= 0.0f;
	}

	void Update() {
		if (null == audioSource)
			return;

		// This check runs only once Play has been applied, so a sound still waiting out its delay
		// is not taken as finished.
		if (E_STATE.Play == m_eNow && false == audioSource.loop && false == audioSource.isPlaying) {
			Destroy();
			return;
		}

		if (E_STATE.VolumeControl == m_eNow && 0.0f > audioSource.volume) {
			Destroy();
			return;
		}

		if (m_eNow != m_eState) {
			switch (m_eState) {
				case E_STATE.Play:
					// The delay is counted in frame time: START_DELAY 0.5 at 60 frames per second
					// holds for about 30 frames before Play is called.
					if (START_DELAY > m_fDelay) {
						m_fDelay += Time.deltaTime;
						return;
					}
					audioSource.Play();
					break;
				case E_STATE.Stop:
					audioSource.Stop();
					break;
				case E_STATE.Pause:
					audioSource.Pause();
					break;
				case E_STATE.Resume:
					audioSource.Play();
					// Resume is folded into Play so that the end check above still catches a
					// finished one-shot clip.
					m_eState = E_STATE.Play;
					break;
			}
			m_eNow = m_eState;
		}			
	}
	
	public void Destroy() {
		if (null != audioSource) {
			audioSource.Stop();
		}

		if (null == id)
			Destroy(gameObject);
		else
			GSingletonMono<GSoundManager>.Inst.Remove(this);
	}

	public static GSound Create(AudioClip audioClip, bool IsLoop, Transform tmParent, float fDelay = 0.0f, float fVolume = 0.0f, bool Is3DSound = false) {
		if (null == audioClip)
			return null;

		GameObject go = new GameObject();
		GSound sound = null;

		// Kept inactive so that OnEnable runs only after the fields below are set.
		go.SetActive(false);
		if (null == (sound = go.GetComponent<GSound>()))
			sound = go.AddComponent<GSound>();

		go.name	= audioClip.name;
		go.transform.parent			= tmParent;
		go.transform.position		= (null != tmParent) ? tmParent.position : Vector3.zero;

		sound.AUDIOCLIP				= audioClip;
		sound.LOOP					= IsLoop;
		sound.START_DELAY			= fDelay;

		string[] str = audioClip.name.Split(' ');
		// Example: a clip named "BGM Title" with fVolume 0 gets 0.9, "ENV Rain" gets 0.4, and any
		// other name gets 1.0.
		switch (str[0]) {
			case "BGM":
				if (Mathf.Approximately(0.0f, fVolume)) {
					sound.audioSource.volume = 0.9f;
				} else {
					sound.audioSource.volume = fVolume;
				}
				break;
			case "ENV":
				sound.audioSource.volume = 0.4f;
				break;
			default:
				sound.audioSource.volume = 1.0f;
				break;
		}


		go.SetActive(true);

		
		return sound;
	}
}
