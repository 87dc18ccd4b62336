/*
 * Runs the pop-quiz intro: Awake caches the singleton, the fader sprite and the typewriter, then
 * Start resets the event panel and fades the screen in. When the fade ends, offline play starts
 * the intro event after a short delay. Online play with a local player hands the start to that
 * player after one second; online play without one starts it at once. A flag records whether the
 * intro event has started.
 */
using UnityEngine;
using System.Collections;

public class PopQuizManager_Intro : MonoBehaviour
{
    public static PopQuizManager_Intro Instance;

    public GameObject EventContainer;
    public UILabel  EventTextLabel;

    private TypewriterEffect mEventTypewriterText;
    private UI2DSprite      mFader;

    private bool            mIntroEventPlayedFlag = false;

    void Awake()
    {
        Instance                = this;
        // A scene object named "Fader" with a UI2DSprite must exist, or this lookup throws.
        mFader                  = GameObject.Find("Fader").GetComponent<UI2DSprite>();
        mEventTypewriterText    = EventTextLabel.GetComponent<TypewriterEffect>();
    }

    void Start()
    {
        // Load special localization/textures
        if (GeneralManager.Instance.GameLanguage != NGameConstants.ELanguage.English)
        {
            if (LocalizationBundleLoader.LoadLocalizationBundle_PopQuizIntro() == false)
            {
                GeneralManager.Instance.LogToFileOrConsole("ERROR LOADING LOCALIZATION TEXTURES!", true, false);
            }
        }

        // Start off the Intro after the loader logo
        ResetEvent();
        // At speed 99 and about 0.0167 s per frame, alpha drops by about 1.65, so the fade ends
        // one frame after it begins.
        StartCoroutine(CoFadeIn(99f));

        // Sounds
        AudioController.Play("PopQuiz_IntroStart");
    }

    public IEnumerator CoFadeIn(float aSpeed)
    {
        float lAlpha = 1f;
        mFader.alpha = lAlpha;

        // Keeps the fader fully opaque for one frame before it starts to fade.
        yield return null;

        while (lAlpha > 0f)
        {
            lAlpha -= Time.deltaTime * aSpeed;
            mFader.alpha = lAlpha;
            yield return null;
        }

        // The loop can overshoot below zero, so alpha is set to exactly zero here.
        mFader.alpha = 0f;

        // Offline check
        if (GeneralManager.Instance.IsInOnlineMode == false)
        {
            StartQuizWithDelay(0.25f);
        }
        else
        {
            if (GeneralManager.Instance.LocalOnlinePlayer != null)
            {
                StartCoroutine(CoWaitAndStartOnlinePopQuizIntroEvent());
            }
            else
            {
                // No local online player: start the intro directly
                L_StartPopQuizIntroEvent();
            }
        }
    }

    IEnumerator CoWaitAndStartOnlinePopQuizIntroEvent()
    {
        yield return new WaitForSeconds(1f);

        GeneralManager.Instance.LocalOnlinePlayer.N_OnlineStartPopQuizIntroEvent();
    }

    public void ResetEvent()
    {
        mIntroEventPlayedFlag = false;

        EventContainer.SetActive(false);

        mEventTypewriterText.ResetToBeginning();
    }

    public void StartQuizWithDelay(float aDelay)
    {
        StartCoroutine(CoStartQuiz(aDelay));
    }

    IEnumerator CoStartQuiz(float aDelay)
    {
        yield return new WaitForSeconds(aDelay);

        L_StartPopQuizIntroEvent();
    }

    public void L_StartPopQuizIntroEvent()
    {
        EventContainer.SetActive(true);

        EventManager.Instance.StartEventByName("PopQuiz_Intro");

        // Set only once the event has started; ResetEvent clears it.
        mIntroEventPlayedFlag = true;
    }

    public bool IsIntroEventPlayed()
    {
        return mIntroEventPlayedFlag;
    }

    void OnDestroy()
    {
        // Later lookups see null instead of a destroyed instance.
        Instance = null;
    }
}
