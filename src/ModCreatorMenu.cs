/*
 * Switches the mod creator screen between its seven editors. Every Show method hides the other six
 * and shows one, so one editor is active after any call. Start opens the mod editor at its mod
 * selector. The showCreateNew flag is passed through unchanged to the Show of the character, item,
 * background and sfx editors. A new editor needs a Hide call added to every method here.
 */
using UnityEngine;

public class ModCreatorMenu : MonoBehaviour
{
    public ModEditor        modEditor;
    public EventEditor      eventEditor;
    public EndingEditor     endingEditor;
    public CharacterEditor  characterEditor;
    public ItemEditor       itemEditorMenu;
    public BackgroundEditor backgroundEditorMenu;
    public SfxEditor        sfxEditorMenu;

    private void Start()
    {
        // The scene opens on mod selection, because ShowModEditor also calls ShowModSelector.
        ShowModEditor();
    }

    internal void ShowCharacterEditor(bool showCreateNew = false)
    {
        this.modEditor.Hide();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Show(showCreateNew);
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowEndingEditor()
    {
        this.modEditor.Hide();
        this.eventEditor.Hide();
        this.endingEditor.Show();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowEventEditor()
    {
        this.modEditor.Hide();
        this.eventEditor.Show();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowItemEditor(bool showCreateNew = false)
    {
        this.modEditor.Hide();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Show(showCreateNew);
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowModEditor()
    {
        // ModEditor.Show runs before the sub-panel call, so its object is active and its
        // ModToolCreator reference is found first.
        this.modEditor.Show();
        this.modEditor.ShowModSelector();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowModEditorAtMainMenu()
    {
        // Same as ShowModEditor, but it lands on the loaded mod's main menu instead of the
        // selector.
        this.modEditor.Show();
        this.modEditor.ShowModMainMenu();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Hide();
    }

    internal void ShowBackgroundEditor(bool showCreateNew = false)
    {
        this.modEditor.Hide();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Show(showCreateNew);
        this.sfxEditorMenu.Hide();
    }

    internal void ShowSfxEditor(bool showCreateNew = false)
    {
        this.modEditor.Hide();
        this.eventEditor.Hide();
        this.endingEditor.Hide();
        this.characterEditor.Hide();
        this.itemEditorMenu.Hide();
        this.backgroundEditorMenu.Hide();
        this.sfxEditorMenu.Show(showCreateNew);
    }
}
