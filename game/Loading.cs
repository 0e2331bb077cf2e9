/*
 * Loads the scene for LevelsManager.CurrentLevel asynchronously and fills a progress bar. When
 * waitTapIfEnd is set, scene activation waits until TapToContinue is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
	private AsyncOperation asyncOp;
	public GameObject button;
	public Image loadingBar;
	public Text message;
	public bool waitTapIfEnd;
	
	void Start ()
	{
		Time.timeScale = 1;
		StartCoroutine(LoadGame());
	}
	void Update()
	{
		if (asyncOp != null)
		{
			// Async progress stops at 0.9 while activation is held, so it is scaled by 10/9; for
			// example, 0.45 shows the bar half full.
			loadingBar.fillAmount = Mathf.Clamp01(asyncOp.progress * 10f / 9f);
			if (waitTapIfEnd && asyncOp.progress >= 0.9f)
				button.SetActive(true);
		}
	}

	IEnumerator LoadGame ()
	{
		asyncOp = Application.LoadLevelAsync("Level" + LevelsManager.CurrentLevel.ToString("D2"));
		asyncOp.allowSceneActivation = !waitTapIfEnd;
		yield return asyncOp;
	}

	public void TapToContinue()
	{
		asyncOp.allowSceneActivation = true;
	}
}
