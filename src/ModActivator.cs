/*
 * Shows the workshop mods the loader reports as available and lets the user switch each one on or
 * off. OnEnable takes the loader from WorkshopManager and subscribes to its result events, and
 * OnDisable removes the same handlers. Start paints the current list, then asks for subscribed
 * mods; the loader's OnAvailableModsResult event repaints the list. Toggling a row first checks
 * the workshop state bits and only toggles a mod that is subscribed, installed and neither
 * downloading nor awaiting an update; the loaded-mods event then updates the counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModActivator : PagedListHandler
{
    public WorkshopLoader loader;

    public PagedList      pagedList;
    public UILabel        enabledModsLabel;
    public UILabel        enabledEventsLabel;

    private List<PagedListRowData> availableMods = new List<PagedListRowData>();

    private void OnEnable()
    {
        // Replaces any inspector value; OnDisable unsubscribes from this same loader.
        this.loader = WorkshopManager.instance.loader;
        this.loader.OnAvailableModsResult += RefreshList;
        this.loader.OnModsLoaded          += ModifyModToggles;
    }

    private void OnDisable()
    {
        this.loader.OnAvailableModsResult -= RefreshList;
        this.loader.OnModsLoaded          -= ModifyModToggles;
    }

    private void ModifyModToggles(int numModsLoaded, int numEventsLoaded, int numModsForceDisabled) {
        this.enabledModsLabel.text   = numModsLoaded.ToString();
        this.enabledEventsLabel.text = numEventsLoaded.ToString();

        // Any count above zero gives one popup, however many mods were force-disabled.
        if(0 < numModsForceDisabled) {
            PopupOk.Instance.ShowPopup(ModText.MOD_CANT_ACTIVATE_MAX_EVENTS);
        }
    }

    private void Start()
    {
        RefreshList();

        WorkshopManager.instance.RetrieveSubscribedMods();
    }

    public void OnClickBack()
    {
        FaderManager.Instance.FadeOutAndLoadScene(2f, "ModTool_MainMenu");
    }

    public void OnClickGetMod()
    {
        loader.ShowWorkshopPage();
    }

    internal override void OnClickEdit(ulong elementId) {
        // The row is found by id value, not by position in the list.
        uint state = GetRowData(elementId).state;
        if(!WorkshopItemState.IsSubscribed(state))
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_CANT_ACTIVATE_GENERIC);
            // Revert back the state to deactivated
            loader.ToggleItemStateToDeactivate(elementId);
            // Workshop data is requested again after the revert, as after a successful toggle
            // below.
            loader.GetWorkshopData();

            return;
        }
        else if (!WorkshopItemState.IsInstalled(state))
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_CANT_ACTIVATE_INSTALLING);
            return;
        }
        else if(WorkshopItemState.IsNeedsUpdate(state)     ||
                WorkshopItemState.IsDownloading(state)     ||
                WorkshopItemState.IsDownloadPending(state))
        {
            PopupOk.Instance.ShowPopup(ModText.MOD_CANT_ACTIVATE_DOWNLOADING);
            return; 
        }
        // Reached only when the mod is subscribed, installed, and has no update, download or
        // pending-download flag.
        loader.ToggleItemState(elementId);
        loader.GetWorkshopData();
    }

    private PagedListRowData GetRowData(ulong id) {
        for(int i = 0; i < availableMods.Count; ++i) {
            if(availableMods[i].id == id) {
                return availableMods[i];
            }
        }
        // Null when no row carries that id.
        return null;
    }

    private void RefreshList() {
        // The loader fills availableMods through ref, and the paged list is given whatever list it
        // leaves there.
        loader.GetAvailableMods(ref availableMods);
        this.pagedList.SetData(this.availableMods);
    }
}
