/*
 * Lets the scene editor pick a background or an ending image. It opens the shared asset select
 * panel with background names and sprites from the mod data manager, then applies the choice. Each
 * select callback looks up the background by the chosen display name, writes its codename into the
 * scene editor and shows its sprite in the preview. The create-new callback asks for confirmation,
 * then hides this panel and opens the background editor. No back callback is passed, so backing
 * out of the select panel only hides it.
 */
using UnityEngine;

public class BackgroundPanel : MonoBehaviour {

    #region External References
    [Header("External References")]
    public AssetSelectPanel assetSelectPanel;
    public ModDataManager modDataManager;
    #endregion

    #region References
    [Header("References")]
    public SceneEditor sceneEditor;
    public UI2DSprite background;
    #endregion
	
    #region OnClick
    public void OnClickEndingImage() {
        string[] bgsNames;
        Sprite[] bgsSprites;
        modDataManager.GetBackgroundsDisplayData(false, out bgsNames, out bgsSprites);
        this.assetSelectPanel.Show(bgsSprites, bgsNames, ModText.SELECT_ENDING_IMAGE, OnChangeEndingImage, OnCreateNewBackground, null);
    }

    public void OnClickEndingSceneBackground() {
        string[] bgsNames;
        Sprite[] bgsSprites;
        modDataManager.GetBackgroundsDisplayData(false, out bgsNames, out bgsSprites);
        this.assetSelectPanel.Show(bgsSprites, bgsNames, ModText.SELECT_BACKGROUND, OnChangeEndingSceneBackground, OnCreateNewBackground, null);
    }

    public void OnClickEventSceneBackground() {
        string[] bgsNames;
        Sprite[] bgsSprites;
        // Event scenes pass true to the display data query, while both ending pickers pass false,
        // so the offered list can differ.
        modDataManager.GetBackgroundsDisplayData(true, out bgsNames, out bgsSprites);
        this.assetSelectPanel.Show(bgsSprites, bgsNames, ModText.SELECT_BACKGROUND, OnChangeEventSceneBackground, OnCreateNewBackground, null);
    }

    private void OnChangeEndingImage(int elementIdx, string displayName) {
        // Resolved by the display name that the select panel returns.
        ModBackground jsonBackground = modDataManager.GetBackgroundByDisplayName(displayName);
        // The ending image is stored on the event, while the two scene pickers store a scene
        // background.
        this.sceneEditor.SetEndingImage(jsonBackground.codename);
        this.background.sprite2D = jsonBackground.sprite;
    }

    private void OnChangeEndingSceneBackground(int elementIdx, string displayName) {
        ModBackground jsonBackground = modDataManager.GetBackgroundByDisplayName(displayName);
        this.sceneEditor.SetBackground(jsonBackground.codename);
        this.background.sprite2D = jsonBackground.sprite;
    }

    private void OnChangeEventSceneBackground(int elementIdx, string displayName) {
        ModBackground jsonBackground = modDataManager.GetBackgroundByDisplayName(displayName);
        this.sceneEditor.SetBackground(jsonBackground.codename);
        this.background.sprite2D = jsonBackground.sprite;
    }

    private void OnCreateNewBackground() {
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_SCENEEDIT_TO_BACKGROUNDEDIT, OnCreateNewBackgroundConfirm);
    }

    private void OnCreateNewBackgroundConfirm() {
        this.gameObject.SetActive(false);
        FindObjectOfType<ModCreatorMenu>().ShowBackgroundEditor(true);
    }
    #endregion

    /// <summary>
    /// Refreshes only the preview sprite from the scene's background id; the ending image is not
    /// touched.
    /// </summary>
    internal void ReloadUI(ModScene currScene) {
        string bgId = currScene.backgroundId;
        this.background.sprite2D = modDataManager.GetBackgroundSprite(bgId);
    }
}
