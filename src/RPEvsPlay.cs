/*
 * Starts the assigned clip as the looping environment sound under this object.
 */
using UnityEngine;

public class RPEvsPlay : MonoBehaviour {

    public AudioClip evs;

	// Use this for initialization
	void Start () {
        GSoundManager.Inst.AddEVS(GSingletonMono<RPVoiceList>.Inst.rootENV + evs.name, true, transform);
    }
}
