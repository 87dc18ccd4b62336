using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/*****
 * Summary: Class to handle the loading of a scene. Used for Credits, Logo, and most important, game levels.
 * Notes: This should be used rather than just SceneManager.LoadScene, so if you want to load a scene programatically, need to use this scene and have the correct name for it in SceneToLoad.*/

public class LoadingSceneManager : MonoBehaviour
{
    //Name of the level scene to load (after this very scene is loaded first, though)
    public static string SceneToLoad
    {
        get;
        set;
    }

    void Start()
    {
        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            StartLoadingSceneToLoad();
        }
        else
        {
            //If we are online (either offline or online, doesn't matter) only the server must load. Clients never do.
            if (GeneralManager.Instance.IsOnlineServer)
            {
                StartLoadingSceneToLoad();
            }
            else
            {
                //Client login screen might have pre-inputed an actual SceneToLoad (Logo screen) so clear it to be sure
                string lSceneToLoad = SceneToLoad;
                SceneToLoad = null;

                // Only a value other than the literal "NULL" counts as a stray scene here; a null
                // or empty value still passes this test and is logged.
                if (lSceneToLoad != "NULL")
                {
                    GeneralManager.Instance.LogToFileOrConsole("ERROR! Online client should not have SceneToLoad", false, true);

                    // When the game is ending, a client leaves online mode and goes straight to
                    // credits rather than waiting for a server scene change.
                    if (GeneralManager.Instance.GameEnding)
                    {
                        GeneralManager.Instance.IsInOnlineMode = false;
                        GeneralManager.Instance.LoadSceneDirectly(GeneralManager.Instance.GetCorrectCreditsScene());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads SceneToLoad and clears it before acting, so a later load of this scene without a new
    /// value falls through to the error path instead of reusing the old one.
    /// </summary>
    private void StartLoadingSceneToLoad()
    {
        string lSceneToLoad = SceneToLoad;
        SceneToLoad = null;

        // Both null/empty and the literal string "NULL" mean no scene was set; either sends the
        // game back to Logo.
        if (!string.IsNullOrEmpty(lSceneToLoad) && lSceneToLoad != "NULL")
        {
            StartCoroutine(CoLoadScene(lSceneToLoad));
        }
        else
        {
            //If we get here, we are trying to load this scene without passing a scene to load!
            //This means either this scene was loaded another way rather than the specified one, 
            //OR it was indeed meant to be done so. Either way this is a mistake.
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Scene not present.", true, false);
            GeneralManager.Instance.LoadSceneDirectly("Logo");
        }
    }

    private IEnumerator CoLoadScene(string aSceneName)
    {
        // A client in online mode must never run this load; the scene change comes from the server
        // instead.
        if (GeneralManager.Instance.IsInOnlineMode && !GeneralManager.Instance.IsOnlineServer)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Watch out, trying to load scene inconsistently!", true, false);

            //Failsafe, as player couldn't handle the end of the game
            if (GeneralManager.Instance.GameEnding)
            {
                GeneralManager.Instance.IsInOnlineMode = false;
                GeneralManager.Instance.LoadSceneDirectly(GeneralManager.Instance.GetCorrectCreditsScene());
            }

            yield break;
        }

        if (!GeneralManager.Instance.IsInOnlineMode)
        {
            // Activation is held back until loading reaches 0.9, the point where Unity stops and
            // waits for allowSceneActivation; progress never passes 0.9 while it is false.
            AsyncOperation lOperation = SceneManager.LoadSceneAsync(aSceneName);
            lOperation.allowSceneActivation = false;

            while (lOperation.progress < 0.9f)
            {
                yield return null;
            }

            lOperation.allowSceneActivation = true;
        }
        else
        {
            // An ending game skips the level and leaves online mode before loading credits, so
            // that load is not sent to clients as a network level change.
            if (GeneralManager.Instance.GameEnding)
            {
                GeneralManager.Instance.IsInOnlineMode = false;
                GeneralManager.Instance.LoadSceneDirectly(GeneralManager.Instance.GetCorrectCreditsScene());
                yield break;
            }

            //Faster scene loading with "LoadScene" method (non-async)
            //Watch out, when online we LoadSceneDirectly instead (which directly triggers the NetworkServer.LoadLevel)

            //Special measure! Wait until all clients are loaded, as otherwise moving the server online character
            //of one client will move globally before the other clients have loaded
            float lTimer = 0;
            bool lWarningShowed = false;
            // The server waits until every client reports the current scene loaded, so nothing it
            // moves is seen by a client that is still loading.
            while (GeneralManager.Instance.IsOnlineServer && !GeneralManager.Instance.IsOnlineSceneAllClientsLoaded())
            {
                lTimer += Time.deltaTime;
                // At about 10 s of waiting, one warning is logged and the error sprite is shown;
                // the flag keeps this from repeating every frame.
                if (!lWarningShowed && lTimer > 10f)
                {
                    //First warning time. Set warning flag so we don't show a billion warnings!
                    lWarningShowed = true;
                    GeneralManager.Instance.LogToFileOrConsole("TIMEOUT ERROR. Inconsistency with online players communication.", false, true);
                    GeneralManager.Instance.EnableOrDisableOnlineCommErrorSprite(true);
                }
                else if (lTimer > 15f)
                {
                    //Second warning time. Exit to main menu, it's not recoverable.
                    //Exit to main menu
                    GeneralManager.Instance.LogToFileOrConsole("TIMEOUT ERROR. Exceeded scene loading time. Exiting.", true, false);
                    LobbyManager_Specific.Instance.NetworkManagerShutdown();
                    GeneralManager.Instance.IsInOnlineMode = false;
                    GeneralManager.Instance.SetOnlineFatalError();
                    GeneralManager.Instance.LoadSceneWithLoading("Logo");
                    yield break;
                }

                //Late for one frame to avoid more issues
                yield return null;
            }
            // Two extra frames pass after all clients report loaded, before the level change is
            // issued.
            yield return null;
            yield return null;
            GeneralManager.Instance.LoadSceneDirectly(aSceneName);
        }
    }
}
