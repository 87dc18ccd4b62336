/*
 * Drives full-screen fades with one sprite named Fader under a UIPanel, found by UpdateFader on
 * Start and whenever UpdateFader is called again. Each public fade first calls EndPreviousFadings,
 * which stops the running coroutine and, if that one was going to quit or load a scene, carries
 * out that action at once. It then starts a coroutine that moves the sprite's alpha a little every
 * frame. Covering fades raise the panel depth to 10000 and may slow Time.timeScale to 0.001
 * outside online mode, offsetting it with a 100 times step and restoring scale 1 when they end or
 * the sprite disappears. mQuitting and mLoadingScene are the shared state that lets an interrupted
 * fade still quit or load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fader manager. Singleton to allow fade effects in all game scenes.
/// </summary>
public class FaderManager : MonoBehaviour
{
    #region Constant and static values

    /// <summary>
    /// Depth UpdateFader gives the fader panel; covering fades raise it to 10000, and only
    /// UpdateFader and FadeToAlpha lower it again.
    /// </summary>
    private const int DefaultFaderPanelDepth = 1;
    public static FaderManager Instance;

    #endregion

    #region Members

    private UI2DSprite mFader;
    private UIPanel mFaderPanel;
    /// <summary>
    /// Set by the quit and scene-load coroutines so EndPreviousFadings can finish the quit or load
    /// if a newer fade interrupts them.
    /// </summary>
    private bool mQuitting = false;
    private string mLoadingScene = string.Empty;

    #endregion

    #region Methods

    private void Awake()
    {
        //This is because there is only one (optional) FaderManager for scene
        Instance = this;
    }

    private void Start()
    {
        UpdateFader();
    }

    /// <summary>
    /// Looks the sprite up by the exact object name Fader and takes the UIPanel from its parent, so
    /// the sprite must sit directly under a panel. A missing object leaves both null, which each
    /// fade checks and logs. It also drops any pending quit or scene load without performing it,
    /// unlike EndPreviousFadings.
    /// </summary>
    public void UpdateFader()
    {
        GameObject lFaderObj = GameObject.Find("Fader");
        if(lFaderObj != null)
        {
            mFader = GameObject.Find("Fader").GetComponent<UI2DSprite>();
            mFaderPanel = mFader.transform.parent.GetComponent<UIPanel>();
            mFaderPanel.depth = DefaultFaderPanelDepth;
        }
        else
        {
            mFader = null;
            mFaderPanel = null;
        }
        mQuitting = false;
        mLoadingScene = string.Empty;
    }

    /// <summary>
    /// Fades the sprite toward transparent from its current alpha, or from fully opaque when
    /// aForceFromOpaque is true. Calling it during FadeOutAndLoadScene makes EndPreviousFadings
    /// load that scene at once.
    /// </summary>
    public void FadeIn(float aSpeed, bool aAlsoStopTimeScale, bool aForceFromOpaque = false)
    {
        EndPreviousFadings();

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            return;
        }

        // Puts the fader above the other panels so it covers the whole interface while fading.
        mFaderPanel.depth = 10000;

        if(aForceFromOpaque == true)
        {
            mFader.alpha = 1.0f;
        }

        StartCoroutine(CoFadeIn(aSpeed, aAlsoStopTimeScale));
    }

    private IEnumerator CoFadeIn(float aSpeed, bool aAlsoStopTimeScale)
    {
        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        // Time is slowed only outside online mode; in online mode the flag is cleared so the 100
        // times step below is not applied to an unscaled deltaTime.
        if(aAlsoStopTimeScale)
        {
            if(GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
            {
                Time.timeScale = 0.001f;
            }
            else
            {
                aAlsoStopTimeScale = false;
            }
        }

        float lAlpha = mFader.alpha;
        // WaitForSeconds uses scaled time, so with timeScale at 0.001 this wait lasts about 0.5
        // real seconds, against at most a frame otherwise.
        yield return new WaitForSeconds(0.0005f);

        //This is why FadeIn is better as a coroutine: you don't want to wait till it goes to 0 for continue
        while(lAlpha > 0.0f)
        {
            if(mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1.0f;
                yield break;
            }
            // Time.deltaTime is scaled, so the 100 factor turns a 0.001 scale into a tenth of
            // normal speed. Example at 60 frames per second and aSpeed 1: unscaled, alpha drops
            // about 0.0167 a frame and clears in about one second; slowed, it drops about 0.00167
            // a frame and takes about ten seconds.
            lAlpha -= Time.deltaTime * (aAlsoStopTimeScale ? 100.0f : 1.0f) * aSpeed;
            mFader.alpha = lAlpha;

            yield return null;
        }

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Time.timeScale = 1.0f;
            yield break;
        }

        // Snaps to exactly 0, since the last step usually overshoots below zero, and gives time
        // back its normal scale.
        mFader.alpha = 0.0f;
        Time.timeScale = 1.0f;
    }

    public void FadeOut(float aSpeed, bool aAlsoStopTimeScale)
    {
        EndPreviousFadings();

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Fader not found!", true, false);
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOut(aSpeed, aAlsoStopTimeScale));
    }

    private IEnumerator CoFadeOut(float aSpeed, bool aAlsoStopTimeScale)
    {
        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Fader not found!", true, false);
            yield break;
        }

        if(aAlsoStopTimeScale)
        {
            if(GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
            {
                Time.timeScale = 0.001f;
            }
            else
            {
                aAlsoStopTimeScale = false;
            }
        }

        float lAlpha = mFader.alpha;

        //This is why FadeOut replaced OnPreLoad; It displays the screen last update
        yield return null;

        //This is why FadeIn is better as a coroutine: you don't want to wait till it goes to 0 for continue
        while(lAlpha < 1.0f)
        {
            if(mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1.0f;
                yield break;
            }

            // Same step as in CoFadeIn but upward; the loop ends once alpha reaches or passes 1,
            // and the value is then pinned to 1.
            lAlpha += Time.deltaTime * (aAlsoStopTimeScale ? 100.0f : 1.0f) * aSpeed;
            mFader.alpha = lAlpha;

            yield return null;
        }

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Time.timeScale = 1.0f;
            yield break;
        }

        mFader.alpha = 1.0f;
        Time.timeScale = 1.0f;
    }

    public void FadeToAlpha(float aTargetAlpha, float aSpeed, float aDelay, int aFaderDepthOrder = 1)
    {
        EndPreviousFadings();

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            return;
        }

        // Uses the caller's depth instead of 10000, so a partial fade can sit behind other panels;
        // the default of 1 equals DefaultFaderPanelDepth.
        mFaderPanel.depth = aFaderDepthOrder;
        StartCoroutine(CoFadeToAlpha(aTargetAlpha, aSpeed, aDelay));
    }

    private IEnumerator CoFadeToAlpha(float aTargetAlpha, float aSpeed, float aDelay)
    {
        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        float lAlpha = mFader.alpha;
        // Direction is fixed from the alpha at the start, before the delay; an equal alpha counts
        // as upward and skips the loop, leaving only the final assignment. This fade does not
        // touch Time.timeScale, so the delay and steps follow whatever scale is in effect.
        bool lUp = (lAlpha <= aTargetAlpha);

        yield return new WaitForSeconds(aDelay);

        //This is why FadeIn is better as a coroutine: you don't want to wait till it goes to 0 for continue
        while((lUp == true && lAlpha < aTargetAlpha) || (lUp == false && lAlpha > aTargetAlpha))
        {
            if(mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                yield break;
            }

            // Example: from 0.2 to 0.8 with aSpeed 0.5, alpha rises by half of each frame's
            // deltaTime and arrives in about 1.2 seconds.
            lAlpha += Time.deltaTime * aSpeed * (lUp == true ? 1.0f : -1.0f);
            mFader.alpha = lAlpha;

            yield return null;
        }

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            yield break;
        }

        mFader.alpha = aTargetAlpha;
    }

    public void FadeOutAndQuit(float aSpeed, bool aAlsoStopTimeScale)
    {
        EndPreviousFadings();

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOutAndQuit(aSpeed, aAlsoStopTimeScale));
    }
    
    private IEnumerator CoFadeOutAndQuit(float aSpeed, bool aAlsoStopTimeScale)
    {
        // This first part runs synchronously inside StartCoroutine, so the flag is set before
        // FadeOutAndQuit returns; from then on any other fade call makes EndPreviousFadings quit
        // at once.
        mQuitting = true;
        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Application.Quit();
            yield break;
        }

        if(aAlsoStopTimeScale)
        {
            if(GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
            {
                Time.timeScale = 0.001f;
            }
            else
            {
                aAlsoStopTimeScale = false;
            }
        }

        float lAlpha = mFader.alpha;

        //This is why FadeOut replaced OnPreLoad; It displays the screen last update
        yield return null;

        //This is why FadeIn is better as a coroutine: you don't want to wait till it goes to 0 for continue
        while(lAlpha < 1.0f)
        {
            if(mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                Time.timeScale = 1.0f;
                Application.Quit();
                yield break;
            }
            
            lAlpha += Time.deltaTime * (aAlsoStopTimeScale ? 100.0f : 1.0f) * aSpeed;
            mFader.alpha = lAlpha;

            yield return null;
        }
        // Time scale is restored before the final check, so both quit paths below leave it at 1.
        Time.timeScale = 1.0f;

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            Application.Quit();
            yield break;
        }

        mFader.alpha = 1.0f;

        Application.Quit();
    }

    /// <summary>
    /// Without a fader the scene loads at once with no fade, still stopping music if asked.
    /// </summary>
    public void FadeOutAndLoadScene(float aSpeed, string aScene, bool aAlsoStopTimeScale = false, bool aAlsoStopMusic = false)
    {
        EndPreviousFadings();

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            if(aAlsoStopMusic)
            {
                AudioController.StopMusic();
            }
            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            return;
        }

        mFaderPanel.depth = 10000;

        StartCoroutine(CoFadeOutAndLoadScene(aSpeed, aScene, aAlsoStopTimeScale, aAlsoStopMusic));
    }

    private IEnumerator CoFadeOutAndLoadScene(float aSpeed, string aScene, bool aAlsoStopTimeScale, bool aAlsoStopMusic)
    {
        // Set before the first yield, so a fade that interrupts this one loads the scene through
        // EndPreviousFadings instead of losing it.
        mLoadingScene = aScene;
        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            if(aAlsoStopMusic)
            {
                AudioController.StopMusic();
            }
            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            yield break;
        }

        if(aAlsoStopTimeScale)
        {
            if(GeneralManager.Instance == null || GeneralManager.Instance.IsInOnlineMode == false)
            {
                Time.timeScale = 0.001f;
            }
            else
            {
                aAlsoStopTimeScale = false;
            }
        }

        float lAlpha = mFader.alpha;

        //This is why FadeOut replaced OnPreLoad; It displays the screen last update
        yield return null;

        //This is why FadeIn is better as a coroutine: you don't want to wait till it goes to 0 for continue
        while(lAlpha < 1.0f)
        {
            if(mFader == null || mFaderPanel == null)
            {
                GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
                if(aAlsoStopMusic)
                {
                    AudioController.StopMusic();
                }

                Time.timeScale = 1.0f;
                GeneralManager.Instance.LoadSceneWithLoading(aScene);
                yield break;
            }

            lAlpha += Time.deltaTime * (aAlsoStopTimeScale ? 100.0f : 1.0f) * aSpeed;
            mFader.alpha = lAlpha;

            yield return null;
        }

        // Music stops only once the screen is fully covered, and the time scale is reset before
        // the load so the next scene starts at normal speed.
        if(aAlsoStopMusic)
        {
            AudioController.StopMusic();
        }

        Time.timeScale = 1.0f;

        if(mFader == null || mFaderPanel == null)
        {
            GeneralManager.Instance.LogToFileOrConsole("Fader not found!", false, true);
            GeneralManager.Instance.LoadSceneWithLoading(aScene);
            yield break;
        }

        mFader.alpha = 1.0f;
        GeneralManager.Instance.LoadSceneWithLoading(aScene);
    }

    private void EndPreviousFadings()
    {
        // StopAllCoroutines halts every coroutine on this component, including a fade still
        // running; a stopped fade never reaches its own reset, so the time scale is put back to 1
        // here.
        StopAllCoroutines();
        Time.timeScale = 1.0f;

        if(mQuitting == true)
        {
            Application.Quit();
        }
        else if(mLoadingScene != string.Empty)
        {
            // The field is cleared before the load call, so a fade started while that load runs
            // finds no pending scene and does not load it a second time.
            string lLoadingScene = mLoadingScene;
            mLoadingScene = string.Empty;
            GeneralManager.Instance.LoadSceneWithLoading(lLoadingScene);
        }
        // Both are cleared on every path, leaving no pending action for the fade that follows.
        mQuitting = false;
        mLoadingScene = string.Empty;
    }

    #endregion
}
