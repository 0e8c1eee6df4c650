/*
 * With ValueCheck off, Start sets the bar straight to fRate; with it on, Update raises the bar by
 * elapsed seconds until it reaches fRate, then clears ValueCheck.
 */
using UnityEngine;

public class RPUIInGameQuest : MonoBehaviour
{
	public UIProgressBar progressBar;
	public float fRate;
	public bool ValueCheck;

	void Start()
	{
		if (!ValueCheck)
			progressBar.value = fRate;
	}

	// 이전 진행값에서 현재 진행값까지 채운다.
	void Update()
	{
		if (!ValueCheck)
			return;

		progressBar.value = Mathf.Min(progressBar.value + Time.deltaTime, fRate);
		if (Mathf.Approximately(progressBar.value, fRate))
			ValueCheck = false;
	}
}
