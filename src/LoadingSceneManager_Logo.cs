using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the Logo scene while this scene is shown, and checks the settings-reset key combination
/// before switching.
/// </summary>
public class LoadingSceneManager_Logo : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CoLoadScene("Logo"));
    }

    private IEnumerator CoLoadScene(string aSceneName)
    {
        AsyncOperation lOperation = SceneManager.LoadSceneAsync(aSceneName);
        lOperation.allowSceneActivation = false;

        //Wait to make sure everything else is destroyed before trying to show logo scene!
        while (lOperation.progress < 0.9f)
        {
            yield return null;
        }
        // Two extra frames after the load reaches 0.9, before the key check and activation.
        yield return null;
        yield return null;

        //ADDED this check on each startup, to check if keys for deleting settings are pressed
        CheckSettingsDelete();

        lOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Holding Ctrl, Cmd or Apple together with Alt or AltGr at this moment deletes the stored
    /// volume, voice, window, monitor and blur preferences. Other PlayerPrefs keys are kept.
    /// </summary>
    private void CheckSettingsDelete()
    {
        //Restore UI and other PlayerPref settings if pressing CTRL (or CMD) + ALT (simultaneously)
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || 
            Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand) ||
            Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.RightApple))
        { 
            if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.AltGr))
            { 
                PlayerPrefs.DeleteKey("MusicVolume");
                PlayerPrefs.DeleteKey("SfxVolume");
                PlayerPrefs.DeleteKey("VoiceVolume");
                PlayerPrefs.DeleteKey("VoiceEnabled");
                PlayerPrefs.DeleteKey("WindowedMode");
                PlayerPrefs.DeleteKey("WindowedMode_W");
                PlayerPrefs.DeleteKey("WindowedMode_H");
                PlayerPrefs.DeleteKey("UnitySelectMonitor");
                PlayerPrefs.DeleteKey("IsBlurDisabled");
            }
        }
    }

}
