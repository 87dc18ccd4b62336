/*
 * Turns validation results into popups. Each Show*Errors method shows an OK text when its list is
 * empty. All but ShowPublishErrors otherwise pass a section-specific failure header to
 * ShowErrorsMessage, which formats the errors into a single message. Every popup is shown through
 * the PopupOk.Instance singleton.
 */
using System.Collections.Generic;

public class ModHelpers_Validation
{
    // ============================================================================================
    internal static void ShowErrorsMessage(List<ModError> errorsList, string headerTxt)
    {
        // Every message starts with VAL_FAIL. With two or more errors, the header follows, then
        // one "- " line per error, joined by newlines and shown left-aligned; for example, three
        // errors give VAL_FAIL + header + "- e1\n- e2\n- e3". A single error skips the header and
        // is centered. An empty list shows nothing, so callers check for zero first and show their
        // OK text instead.
        string errorTxt = ModText.VAL_FAIL;
        if (errorsList.Count > 1)
        {
            // No separator is added between the header and the first error line; any line break
            // has to come from headerTxt itself.
            errorTxt += headerTxt;

            List<string> listErrorTxt = new List<string>();
            for (int x = 0; x < errorsList.Count; x++)
            {
                // GetErrorText supplies each line's text, and lines keep the order of errorsList.
                string txt = errorsList[x].GetErrorText();
                listErrorTxt.Add("- " + txt);
            }

            errorTxt += string.Join("\n", listErrorTxt.ToArray());
            PopupOk.Instance.ShowPopup(errorTxt, NGUIText.Alignment.Left);
        }
        else if (errorsList.Count == 1)
        {
            errorTxt += errorsList[0].GetErrorText();
            PopupOk.Instance.ShowPopup(errorTxt, NGUIText.Alignment.Center);
        }
    }

    // ============================================================================================
    internal static void ShowBackgroundErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            // Uses the one-argument ShowPopup overload, with no alignment passed.
            PopupOk.Instance.ShowPopup(ModText.VAL_BACKGROUND_OK);
        }
        else
        {
            // The header passed here appears only when the list holds at least two errors.
            ShowErrorsMessage(errorsList, ModText.VAL_BACKGROUND_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowCharacterErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_CHARACTER_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_CHARACTER_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowEndingErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_ENDING_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_ENDING_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowEndingRequirementsErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_ENDING_REQUIREMENTS_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_ENDING_REQUIREMENTS_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowEventErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_EVENT_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_EVENT_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowEventContinuityErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_EVENT_CONTINUITY_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_EVENT_CONTINUITY_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowEventSettingsErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            // Event settings validation reuses the general event OK and FAIL texts.
            PopupOk.Instance.ShowPopup(ModText.VAL_EVENT_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_EVENT_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowItemErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_ITEM_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_ITEM_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowModErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_MOD_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_MOD_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowPublishErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_PUBLISH_OK);
        }
        else
        {
            // Publish failures show only the fixed VAL_PUBLISH_FAIL text; the individual errors in
            // errorsList are not listed.
            PopupOk.Instance.ShowPopup(ModText.VAL_PUBLISH_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowSceneErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_SCENE_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_SCENE_FAIL);
        }
    }

    // ============================================================================================
    internal static void ShowSfxErrors(List<ModError> errorsList)
    {
        if (errorsList.Count == 0)
        {
            PopupOk.Instance.ShowPopup(ModText.VAL_SFX_OK);
        }
        else
        {
            ShowErrorsMessage(errorsList, ModText.VAL_SFX_FAIL);
        }
    }
}
