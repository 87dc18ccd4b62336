/*
 * Loads a mod across several frames. Show activates the panel, disables the UI camera and enters
 * Loading. The next Update calls LoadMod and switches to Waiting. Once WAIT_TIME seconds of game
 * time have passed, it re-enables the camera, opens the mod main menu and deactivates the panel.
 * Show is ignored unless the panel is idle.
 */
using UnityEngine;

public class LoadModPanel : MonoBehaviour
{
  private const float WAIT_TIME = 1f;
  public ModEditor modEditor;
  public ModToolCreator modToolCreator;
  public UICamera uiCamera;
  /// <summary>
  /// BeforeStart is the idle state; it doubles as the guard against overlapping loads.
  /// </summary>
  private LoadPhase phase = LoadPhase.BeforeStart;
  private ulong modIdToLoad;
  private float timeToShowMenu;

  enum LoadPhase
  {
    BeforeStart, Loading, Waiting
  }

  internal void Show(ulong modId)
  {
    if (phase != LoadPhase.BeforeStart)
      return;

    gameObject.SetActive(true);
    modIdToLoad = modId;
    phase = LoadPhase.Loading;
    uiCamera.enabled = false;
  }

  private void Update()
  {
    if (phase == LoadPhase.BeforeStart)
      return;

    // Loading falls through to the Waiting check in the same frame, but the deadline is a second
    // ahead, so the menu does not open yet.
    if (phase == LoadPhase.Loading)
    {
      phase = LoadPhase.Waiting;
      timeToShowMenu = Time.time + WAIT_TIME;
      modToolCreator = FindObjectOfType<ModToolCreator>();
      modToolCreator.LoadMod(modIdToLoad);
    }

    if (phase == LoadPhase.Waiting)
    {
      if (Time.time >= timeToShowMenu)
      {
        phase = LoadPhase.BeforeStart;
        uiCamera.enabled = true;
        modEditor.ShowModMainMenu();
        gameObject.SetActive(false);
      }
    }
  }
}
