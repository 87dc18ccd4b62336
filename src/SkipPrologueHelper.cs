using UnityEngine;
using System.Collections;

/// <summary>
/// The prologue's skip prompt, offered only to whoever has watched the prologue of the active
/// expansion before. CheckShowSkip shows it after a delay, CheckHideSkip takes it away. This
/// object stays active; SkipPrompt is the prompt itself.
/// </summary>
public class SkipPrologueHelper : MonoBehaviour
{
	public static SkipPrologueHelper Instance;

	public GameObject SkipPrompt;

	void Awake()
	{
		Instance = this;
		SkipPrompt.SetActive(false);
	}

	public void CheckShowSkip(float aDelay)
	{
		string tWatchedKey = (GeneralManager.Instance.ActiveExpansion == NGameConstants.EExpansionActive.DlcST) ? "PrologueWatched_DlcST" : "PrologueWatched";
		if (PlayerPrefs.GetInt(tWatchedKey, -1) == 1)
		{
			StopAllCoroutines();
			StartCoroutine(CoShowSkip(aDelay));
		}
	}

	IEnumerator CoShowSkip(float aDelay)
	{
		yield return new WaitForSeconds(aDelay);
		SkipPrompt.SetActive(true);
	}

	public void CheckHideSkip()
	{
		StopAllCoroutines();
		SkipPrompt.SetActive(false);
	}

	void OnDestroy()
	{
		Instance = null;
	}
}
