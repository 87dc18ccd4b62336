/*
 * Holds the three mod-level panels (main menu, publish settings and selector) and shows one at a
 * time; it also creates mods and returns to the tool's main menu scene. Show finds the
 * ModToolCreator that AddNewMod uses, so AddNewMod needs Show to have run first.
 */
using UnityEngine;

public class ModEditor : MonoBehaviour
{
    public ModCreatorMenu modCreator;
    public ModMainMenu    modMainMenu;
    public ModPublisher   modSettings;
    public ModSelector    modSelector;

    private ModToolCreator modToolCreator;

    internal void AddNewMod(string codename)
    {
        // The mod is created, then loaded by the returned id.
        ulong id = modToolCreator.CreateMod(codename);
        modToolCreator.LoadMod(id);
    }

    internal void Back()
    {
        // Two-second fade before the scene loads.
        FaderManager.Instance.FadeOutAndLoadScene(2f, "ModTool_MainMenu");
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show()
    {
        this.modToolCreator = FindObjectOfType<ModToolCreator>();
        this.gameObject.SetActive(true);
    }

    internal void ShowModMainMenu()
    {
        this.modMainMenu.Show();
        this.modSettings.Hide();
        this.modSelector.Hide();
    }

    internal void ShowModSettings()
    {
        this.modMainMenu.Hide();
        this.modSettings.Show();
        this.modSelector.Hide();
    }

    internal void ShowModSelector()
    {
        this.modMainMenu.Hide();
        this.modSettings.Hide();
        this.modSelector.Show();
    }
}
