using UnityEngine;

public class ModToolMainMenu : MonoBehaviour {

    public GameObject MainMenuContainer;
    public UIWidget MenuButtonsWidget;
    public UI2DSprite LogoSprite2d;

    void Start() {
        // Required! Unity seems to save this between sessions
        GeneralManager.Instance.IsInOnlineMode = false;

        MainMenuContainer.SetActive(true);

        // Logo and menu buttons start fully transparent; something outside this method must raise
        // their alpha or they stay invisible.
        LogoSprite2d.alpha = 0F;
        MenuButtonsWidget.alpha = 0F;
    }

    public void FadeOutAndLoadTitle() {
        // All three loaders fade at speed 2, so only the scene name differs.
        FaderManager.Instance.FadeOutAndLoadScene(2, "Logo");
    }

    public void FadeOutAndLoadModLoader() {
        FaderManager.Instance.FadeOutAndLoadScene(2, "ModTool_Loader");
    }

    public void FadeOutAndLoadModCreator() {
        FaderManager.Instance.FadeOutAndLoadScene(2, "ModTool_Creator");
    }
}
