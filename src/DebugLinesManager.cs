/*
 * Holds debug labels and forced-event UI behind a static Instance, hides itself in Awake, and
 * hides again on enable unless GeneralManager exists with DebugMode on.
 */
using UnityEngine;

public class DebugLinesManager : MonoBehaviour {

  public static DebugLinesManager Instance;

  public UILabel[] DebugLines;

  // FORCED EVENT UI RELATED
  public GameObject ForcedEventInput;
  public UILabel ChoiceOption1Label;
  public UILabel ChoiceOption2Label;

  void Awake() {

    Instance = this;

    gameObject.SetActive(false);

  }

  void OnEnable() {
    if (GeneralManager.Instance == null || !GeneralManager.Instance.DebugMode) {
      gameObject.SetActive(false);
    }
  }


  void OnDestroy() {
    Instance = null;
  }
}
