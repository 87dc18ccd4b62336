/*
 * Captures a panel-sized snapshot through this object's camera into a render texture and fades it
 * in on a UITexture as a blurred backdrop, then fades it out on request.
 * BuildAndActivateBlurTexture and DeactivateBlurTexture each stop both coroutines before starting
 * their own, so a fade in and a fade out never run together. The camera renders for only one frame
 * per build, and the GameObject stays active only while a coroutine runs, switching itself off
 * when done.
 */
using UnityEngine;
using System.Collections;



public class BlurBackground : MonoBehaviour {

	public static BlurBackground Instance = null;

	public UITexture BlurTexture;
	public Material BlurMaterial;

	Camera mThisCamera;
	UIPanel mPanel;
	RenderTexture mBlurRenderTexture;

	void Awake()
	{
		Instance = this;
		mThisCamera = GetComponent<Camera> ();
		gameObject.SetActive (false);
	}

	public void BuildAndActivateBlurTexture()
	{

		if (BlurTexture.gameObject.activeInHierarchy && BlurTexture.alpha >= 1f)
			return;

		// Coroutines cannot start on an inactive object, and Awake leaves this one inactive.
		gameObject.SetActive (true);
		StopCoroutine ("CoBuildAndActivateBlurTexture");
		StopCoroutine ("CoDeactivateBlurTexture");
		StartCoroutine ("CoBuildAndActivateBlurTexture");
	}



	IEnumerator CoBuildAndActivateBlurTexture()
	{

		if (mPanel == null) {
			mPanel = UIRoot.list [0].GetComponent<UIPanel> ();
		}

		if (mPanel == null)
			yield break;

		// Frees the previous capture before allocating a new one, so repeated builds do not pile
		// up textures.
		if (mBlurRenderTexture != null) {
			mThisCamera.enabled = false;
			if (mThisCamera.targetTexture == mBlurRenderTexture)
				mThisCamera.targetTexture = null;
			mBlurRenderTexture.Release ();
			Destroy (mBlurRenderTexture);
		}
		RenderTexture lTexture = new RenderTexture ((int)mPanel.width, (int)mPanel.height, 0);
		mBlurRenderTexture = lTexture;
		BlurMaterial.SetTexture ("_MainTex", lTexture);
		BlurTexture.mainTexture = lTexture;

		yield return null;

		mThisCamera.targetTexture = lTexture;

		yield return null;


		gameObject.SetActive (true);

		mThisCamera.enabled = true;
		// Hides the blur quad during the single capture frame so it is not rendered into its own
		// texture.
		BlurTexture.gameObject.SetActive (false);

		yield return null;

		mThisCamera.enabled = false;
		yield return null;

		BlurTexture.gameObject.SetActive (true);
		float lAlpha = 0;
		BlurTexture.alpha = 0;
		yield return null;

		while (lAlpha < 1) 
		{
			// If BlurSpeed_BlurBg were 2 at 60 frames per second, alpha would rise about 0.033 per
			// frame and reach 1 after about 30 frames.
			lAlpha += (Time.deltaTime * NGameConstants.GameConstants.BlurSpeed_BlurBg);
			BlurTexture.alpha = lAlpha;

			yield return null;
		}

		BlurTexture.alpha = 1;
		gameObject.SetActive (false);
	
	}

	public void DeactivateBlurTexture()
	{
		gameObject.SetActive (true);
		StopCoroutine ("CoBuildAndActivateBlurTexture");
		StopCoroutine ("CoDeactivateBlurTexture");
		StartCoroutine ("CoDeactivateBlurTexture");
	}

	IEnumerator CoDeactivateBlurTexture()
	{
		gameObject.SetActive (true);
		mThisCamera.enabled = false;
		BlurTexture.gameObject.SetActive (true);

		float lAlpha = BlurTexture.alpha;
		yield return null;

		while (lAlpha > 0) 
		{
			lAlpha -= (Time.deltaTime * NGameConstants.GameConstants.BlurSpeed_BlurBg);
			BlurTexture.alpha = lAlpha;

			yield return null;
		}

		BlurTexture.alpha = 0;

		BlurTexture.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	public void ForceImmediateDeactivateBuildTexture()
	{
		StopCoroutine ("CoBuildAndActivateBlurTexture");
		StopCoroutine ("CoDeactivateBlurTexture");
		BlurTexture.alpha = 0;
		BlurTexture.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}


	void OnDestroy () 
	{
		Instance = null;
		if (mBlurRenderTexture != null) {
			mBlurRenderTexture.Release ();
			Destroy (mBlurRenderTexture);
		}
	}
}
