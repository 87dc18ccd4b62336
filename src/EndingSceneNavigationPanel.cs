/*
 * Navigation bar for the ending scene editor. ReloadUI sets button visibility and the scene label
 * from the editor's current index. The click handlers forward add, remove, next and previous to
 * the editor; adding is capped at MAX_NUM_SCENES and removing goes through a confirmation popup.
 */
using UnityEngine;

public class EndingSceneNavigationPanel : MonoBehaviour
{
  public const int CLOSURE_START = 5;
  public EndingSceneEditor endingSceneEditor;

  public GameObject nextSceneButton;
  public GameObject prevSceneButton;
  public UILabel sceneIndexLabel;
  public TweenScale sceneIndexLabelTween;
  public UIButton eraseSceneButton;

  internal void ReloadUI(ModEvent currEvent, ModScene currScene)
  {
    bool isClosure = currScene.isClosure;
    int numScenes = currEvent.GetNumOfScenes();
    int closureStart = currEvent.GetClosureStart();

    int lastSceneIdx = endingSceneEditor.currSceneIdx;
    bool isFirstScene = lastSceneIdx == 0;
    // With 4 scenes, index 3 is the last one, so the next button hides; index 0 hides the previous
    // button.
    bool isLastScene = lastSceneIdx == numScenes - 1;

    nextSceneButton.SetActive(!isLastScene);
    prevSceneButton.SetActive(!isFirstScene);
    // The first scene can never be erased from this bar.
    eraseSceneButton.isEnabled = !isFirstScene;

    if (isClosure)
    {
      // Closure scenes are numbered from closureStart: with closureStart 3 and index 4 the label
      // reads "CLOSURE 2".
      sceneIndexLabel.text = "CLOSURE " + (lastSceneIdx - closureStart + 1);
    }
    else
    {
      sceneIndexLabel.text = "SCENE " + (lastSceneIdx + 1);
    }

    sceneIndexLabelTween.PlayForward();
  }

  private void OnDeleteSceneConfirm()
  {
    endingSceneEditor.RemoveCurrentScene();
  }

  public void OnClickAddScene()
  {
    ModEvent currEvent = endingSceneEditor.currEvent;
    // The count of scenes is compared with the cap before inserting, so a full event shows a popup
    // and stays unchanged.
    int numConvs = currEvent.GetNumOfScenes();

    if (numConvs >= ModConsts.MAX_NUM_SCENES)
    {
      PopupOk.Instance.ShowPopup(ModText.MAX_NUM_SCENES_REACHED);
      return;
    }

    endingSceneEditor.InsertAfterCurrentScene(true);
  }

  public void OnClickRemoveScene()
  {
    // Removal only happens through OnDeleteSceneConfirm once the player confirms.
    PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SCENE_DELETE, OnDeleteSceneConfirm);
  }

  public void OnClickNextScene()
  {
    endingSceneEditor.LoadNextScene();
  }

  public void OnClickPrevScene()
  {
    endingSceneEditor.LoadPrevScene();
  }
}
