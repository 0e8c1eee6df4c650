/*
 * Stores a video address when it starts and passes control to PlayVideoFromURL. A finish-reason
 * handler typed from the VoxelBusters native plugins is also declared.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class TutoMovie : MonoBehaviour
{
	string m_videoURL;

	void Start()
	{
		m_videoURL = "https://youtu.be/bB4tJb3ftUI";

		PlayVideoFromURL();

	}

	//************************************************************
	// f : test
	//============================================================
	private void PlayVideoFromURL()
	{
	}

	private void PlayVideoFinished(VoxelBusters.NativePlugins.ePlayVideoFinishReason _reason)
	{
	}

}
