/*
 * Edits one event's type, location, cafeteria subtype and item restriction. ReloadUI decides which
 * rows are visible for the current type and rewires the up/down key navigation chain so hidden
 * buttons are skipped. It also writes defaults to the event for types that do not use location or
 * item. A change of type goes through OnValueChangeEventType. Switching to Cafeteria first asks
 * for confirmation when WillDataBeLost finds content in the failure branches. Pairs of helper
 * methods translate between popup strings and enum values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventSettings : MonoBehaviour
{
    [Header("External References")]
    public AssetSelectPanel assetSelectPanel;
    public ModDataManager modDataManager;


    [Header("Internal References")]
    public EventEditor eventEditor;
    public UILabel eventNameLabel;

    public UILabel eventTypeLabel;
    public UIPopupList eventTypePopupList;

    public UILabel eventSubTypeLabel;
    public UIPopupList eventSubTypePopupList;

    public UILabel itemLabel;
    public UILabel locationLabel;
    public UIPopupList locationPopupList;

    public ValidationPanel validationPanel;

    public GameObject itemRow;
    public GameObject subTypeRow;


    [Header("Dyanamic Key Navigation")]
    public UIKeyNavigation typeNavigation;
    public UIKeyNavigation locationNavigation;
    public UIKeyNavigation itemNavigation;
    public UIKeyNavigation editScenesNavigation;
    public UIKeyNavigation subtypeNavigation;

    public GameObject typeButtonGo;
    public GameObject locationButtonGo;
    public GameObject itemButtonGo;
    public GameObject editScenesButtonGo;
    public GameObject subtypeButtonGo;
    
    /// <summary>
    /// Set by Show from the event name; every handler reads and writes this event.
    /// </summary>
    private ModEvent currEvent;

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Show(string eventName)
    {
        this.gameObject.SetActive(true);
        this.currEvent = ModController.instance.GetEvent(eventName);
        this.eventNameLabel.text = "EVENT: " + eventName;

        this.ReloadUI();
        // ReloadUI comes first because it can change the event's location and item restriction,
        // which validation then checks.
        this.ReloadValidation();
    }

    private void OnChangeItem(int index, string name)
    {
        // The item is looked up by the index returned from the asset panel. Its name becomes both
        // the label and the event's restriction.
        ModItem item = this.modDataManager.GetItem(index);
        this.itemLabel.text = item.itemName;
        this.currEvent.SetItemRestriction(item.itemName);
        this.ReloadValidation();
    }

    private void OnCreateNewItem()
    {
        PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_EVENTSETTINGS_TO_CHARACTEREDIT, this.OnCreateNewItemConfirm);
    }

    /// <summary>
    /// Hides this panel before opening the item editor through the ModCreatorMenu found in the
    /// scene.
    /// </summary>
    private void OnCreateNewItemConfirm()
    {
        this.gameObject.SetActive(false);
        UnityEngine.Object.FindObjectOfType<ModCreatorMenu>().ShowItemEditor(true);
    }

    internal void OnConfirmChangeEventTypeToCafeteria()
    {
        // The popup already shows "Cafeteria", so only the label and the event need updating.
        this.eventTypeLabel.text = "Cafeteria";
        this.ChangeEventType(NGameConstants.EEventType.Cafeteria);
    }

    internal void OnCancelChangeEventType()
    {
        // Cancel restores both the popup and the label to the event's stored type, undoing the
        // popup's display change.
        this.eventTypeLabel.text = GetNameFromType(this.currEvent.EventType);
        this.eventTypePopupList.value = GetNameFromType(this.currEvent.EventType);
    }

    public void OnClickBack()
    {
        this.eventEditor.ShowEventSelector();
    }

    public void OnClickContinuity()
    {
        this.eventEditor.ShowEventContinuity();
    }

    public void OnClickItem()
    {
        string[] itemNames;
        Sprite[] sprites;
        // Both arrays are filled by the data manager; when there are no names, no selection panel
        // is opened.
        this.modDataManager.GetItemsDisplayData(out itemNames, out sprites);
        if (itemNames.Length == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.NO_ITEMS_CREATED);
        }
        else
        {
            this.assetSelectPanel.Show(sprites, itemNames, ModText.SELECT_ITEM, this.OnChangeItem, this.OnCreateNewItem, null);
        }
    }

    public void OnClickSave()
    {
        ModController.instance.StoreEvents();
    }

    public void OnClickSceneEditor()
    {
        this.eventEditor.ShowEventSceneEditor();
    }

    public void OnClickValidate()
    {
        List<ModError> listOfErrors = this.currEvent.ValidateForSettingsMenu();
        ModHelpers_Validation.ShowEventSettingsErrors(listOfErrors);
    }

    /// <summary>
    /// Returns true when the failure branch of either option has more than one scene, when its
    /// single scene has been edited, or when a failure continuity is set. Cafeteria events hide the
    /// failure continuity rows, which is why this is checked before switching to that type.
    /// </summary>
    public bool WillDataBeLost()
    {
        // Post-option scenes
        int numOfScenesOpt1 = this.currEvent.GetNumOfScenesOpt1Fail();
        if (numOfScenesOpt1 > 1)
        {
            return true;
        }

        int numOfScenesOpt2 = this.currEvent.GetNumOfScenesOpt2Fail();
        if (numOfScenesOpt2 > 1)
        {
            return true;
        }

        ModScene scene1 = this.currEvent.GetSceneOpt1Fail();
        if (scene1.HasBeenEdited(currEvent))
        {
            return true;
        }
        
        ModScene scene2 = this.currEvent.GetSceneOpt2Fail();
        if (scene2.HasBeenEdited(currEvent))
        {
            return true;
        }

        // Continuity
        string continuityOpt1Fail = this.currEvent.GetContinuityOption1Fail();
        if (!string.IsNullOrEmpty(continuityOpt1Fail))
        {
            return true;
        }

        string continuityOpt2Fail = this.currEvent.GetContinuityOption2Fail();
        if (!string.IsNullOrEmpty(continuityOpt2Fail))
        {
            return true;
        }

        return false;
    }

    public void OnValueChangeEventType()
    {
        string eventTypeName = this.eventTypePopupList.value;
        // Unknown names map to Normal through GetTypeFromName.
        NGameConstants.EEventType newEventType = GetTypeFromName(eventTypeName);

        if (newEventType == this.currEvent.EventType)
        {
            return; // Nothing changed
        }

        if (newEventType == NGameConstants.EEventType.Cafeteria)
        {
            // When there is failure content, the type change waits for the confirm or cancel
            // callback. Otherwise the switch happens at once.
            if (this.WillDataBeLost())
            {
                PopupOkCancel.Instance.ShowPopup(ModText.CONFIRM_CHANGE_TO_CAFETERIA, this.OnConfirmChangeEventTypeToCafeteria, this.OnCancelChangeEventType);
            }
            else
            {
                this.eventTypeLabel.text = eventTypeName;
                this.ChangeEventType(NGameConstants.EEventType.Cafeteria);
            }
        }
        else
        {
            this.eventTypeLabel.text = eventTypeName;
            this.ChangeEventType(newEventType);
        }
    }

    public void OnValueChangeLocation()
    {
        string locationName = this.locationPopupList.value;
        this.locationLabel.text = locationName;
        // "Any" maps to ESchoolLocation.None.
        NGameConstants.ESchoolLocation newLocation = GetLocationFromName(locationName);
        this.currEvent.SetLocation(newLocation);
    }

    public void OnValueChangeEventSubType()
    {
        string typeName = this.eventSubTypePopupList.value;
        // Logs the chosen subtype name to the Unity console.
        Debug.Log("Selected new value: " + typeName);
        this.eventSubTypeLabel.text = typeName;

        EventSubType newSubType = GetSubTypeFromName(typeName);
        this.currEvent.SetEventSubType(newSubType);
    }

    /// <summary>
    /// Three layouts. Item: location enabled and item row shown, with navigation type → location →
    /// item → edit scenes. Cafeteria: location forced to None and disabled, item restriction
    /// cleared, subtype row shown, with navigation type → subtype → edit scenes. Any other type:
    /// location enabled, item restriction cleared, with navigation type → location → edit scenes.
    /// Links to hidden rows are set to null.
    /// </summary>
    private void ReloadUI()
    {
        NGameConstants.EEventType eventType = this.currEvent.EventType;
        string eventTypeName = GetNameFromType(this.currEvent.EventType);
        this.eventTypePopupList.value = eventTypeName;
        this.eventTypeLabel.text = eventTypeName;

        if (eventType == NGameConstants.EEventType.Item)
        {
            string locationName = GetNameFromLocation(this.currEvent.Location);
            this.locationPopupList.value = locationName;
            this.locationLabel.text = locationName;
            this.locationPopupList.GetComponent<UIButton>().isEnabled = true;

            this.subTypeRow.SetActive(false);

            string item = this.currEvent.GetItem();
            this.itemLabel.text = item;
            this.itemRow.SetActive(true);

            this.typeNavigation.onDown = this.locationButtonGo;

            this.locationNavigation.onUp = this.typeButtonGo;
            this.locationNavigation.onDown = this.itemButtonGo;

            this.itemNavigation.onUp = this.locationButtonGo;
            this.itemNavigation.onDown = this.editScenesButtonGo;

            this.subtypeNavigation.onUp = null;
            this.subtypeNavigation.onDown = null;

            this.editScenesNavigation.onUp = this.itemButtonGo;
        }
        else if (eventType == NGameConstants.EEventType.Cafeteria)
        {
            // Writes to the event, so just opening the settings of a Cafeteria event resets its
            // location.
            this.currEvent.SetLocation(NGameConstants.ESchoolLocation.None);
            this.locationLabel.text = "Cafeteria";
            this.locationPopupList.GetComponent<UIButton>().isEnabled = false;

            this.subTypeRow.SetActive(true);
            string subTypeName = GetNameFromSubType(this.currEvent.eventSubType);
            this.eventSubTypePopupList.value= subTypeName;
            this.eventSubTypeLabel.text = subTypeName;
            
            this.currEvent.SetNoItemRestriction();
            this.itemRow.SetActive(false);

            this.typeNavigation.onDown = this.subtypeButtonGo;

            this.locationNavigation.onUp = null;
            this.locationNavigation.onDown = null;
            this.itemNavigation.onDown = null;
            this.itemNavigation.onUp = null;
            this.subtypeNavigation.onUp = this.typeButtonGo;
            this.subtypeNavigation.onDown = this.editScenesButtonGo;
            this.editScenesNavigation.onUp = this.subtypeButtonGo;
        }
        else
        {
            string locationName = GetNameFromLocation(this.currEvent.Location);
            this.locationPopupList.value = locationName;
            this.locationLabel.text = locationName;
            this.locationPopupList.GetComponent<UIButton>().isEnabled = true;

            this.subTypeRow.SetActive(false);

            // Opening a non-Item event clears any item restriction left from an earlier Item type.
            this.currEvent.SetNoItemRestriction();
            this.itemRow.SetActive(false);

            this.typeNavigation.onDown = this.locationButtonGo;
            
            this.locationNavigation.onUp = this.typeButtonGo;
            this.locationNavigation.onDown = this.editScenesButtonGo;

            this.itemNavigation.onDown = null;
            this.itemNavigation.onUp = null;
            this.subtypeNavigation.onUp = null;
            this.subtypeNavigation.onDown = null;
            this.editScenesNavigation.onUp = this.locationButtonGo;
            
        }
    }

    private void ChangeEventType(NGameConstants.EEventType newType)
    {
        // The type is stored first, so ReloadUI and validation both see the new type.
        this.currEvent.SetEventType(newType);
        this.ReloadUI();
        this.ReloadValidation();
    }

    private NGameConstants.ESchoolLocation GetLocationFromName(string locationName)
    {
        // Unknown names fall back to None, the same as "Any". Names must match the popup entries
        // exactly.
        if (locationName == "Any") return NGameConstants.ESchoolLocation.None;
        if (locationName == "Auditorium") return NGameConstants.ESchoolLocation.Auditorium;
        if (locationName == "Bathrooms") return NGameConstants.ESchoolLocation.Bathrooms;
        if (locationName == "Class") return NGameConstants.ESchoolLocation.Class;
        if (locationName == "Gym") return NGameConstants.ESchoolLocation.Gym;
        if (locationName == "Library") return NGameConstants.ESchoolLocation.Library;
        if (locationName == "Outdoors") return NGameConstants.ESchoolLocation.Outdoors;

        return NGameConstants.ESchoolLocation.None;
    }

    private string GetNameFromLocation(NGameConstants.ESchoolLocation location)
    {
        // Inverse of GetLocationFromName; None and any unlisted value both read "Any".
        if (location == NGameConstants.ESchoolLocation.Auditorium) return "Auditorium";
        if (location == NGameConstants.ESchoolLocation.Bathrooms) return "Bathrooms";
        if (location == NGameConstants.ESchoolLocation.Class) return "Class";
        if (location == NGameConstants.ESchoolLocation.Gym) return "Gym";
        if (location == NGameConstants.ESchoolLocation.Library) return "Library";
        if (location == NGameConstants.ESchoolLocation.Outdoors) return "Outdoors";
        if (location == NGameConstants.ESchoolLocation.None) return "Any";

        return "Any";
    }

    private string GetNameFromType(NGameConstants.EEventType eventType)
    {
        // Unlisted types display as "Normal", matching GetTypeFromName's fallback.
        if (eventType == NGameConstants.EEventType.Normal) return "Normal";
        if (eventType == NGameConstants.EEventType.Cafeteria) return "Cafeteria";
        if (eventType == NGameConstants.EEventType.Item) return "Item";
        if (eventType == NGameConstants.EEventType.LoveChoice) return "Love choice";
        return "Normal";
    }

    private string GetNameFromSubType(EventSubType eventSubType)
    {
        // Any other subtype, including None, reads "None", which GetSubTypeFromName maps back to
        // None.
        if (eventSubType == EventSubType.CafeteriaLovables) return "Lovable";
        if (eventSubType == EventSubType.CafeteriaNPCs) return "Minor NPC";
        return "None";
    }

    private EventSubType GetSubTypeFromName(string typeName)
    {
        if (typeName == "Lovable") return EventSubType.CafeteriaLovables;
        if (typeName == "Minor NPC") return EventSubType.CafeteriaNPCs;
        return EventSubType.None;
    }

    private NGameConstants.EEventType GetTypeFromName(string typeName)
    {
        if (typeName == "Normal") return NGameConstants.EEventType.Normal;
        if (typeName == "Cafeteria") return NGameConstants.EEventType.Cafeteria;
        if (typeName == "Item") return NGameConstants.EEventType.Item;
        if (typeName == "Love choice") return NGameConstants.EEventType.LoveChoice;
        return NGameConstants.EEventType.Normal;
    }

    private void ReloadValidation()
    {
        // Unlike the continuity panel, this validation panel takes the full error list.
        List<ModError> errors = this.currEvent.ValidateForSettingsMenu();
        this.validationPanel.ReloadUI(errors);
    }
}
