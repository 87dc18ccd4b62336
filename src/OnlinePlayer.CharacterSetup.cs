/*
 * Relays character-setup actions (cancelling a chosen character, opening and confirming the name
 * and pronoun editors, confirming a color's data) and the start of the pop quiz intro across the
 * network. Each N_ sender in the character-setup region first checks CheckOnline, then queues an
 * encoded call through CallCmdCallFuncOnAllClientsQueue, carrying a receiver method name and a
 * color index. The matching private NetworkFunction receiver casts the index back to EPlayerColor,
 * calls the per-color L_ method on PrepareGameManager, and reports this machine's guid through
 * CmdRpcCallback. The Confirm*Data senders instead go through a server Command that records which
 * client owns the color before queuing the receiver. The pop quiz intro is started only by the
 * server, after every client has loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;

public partial class OnlinePlayer : NetworkBehaviour
{
    #region PrepareGameManager Functions [CLIENT to SERVER for ALL]
    /// <summary>
    /// Sends a cancel of the Blue character choice. The color travels as an integer: Blue senders
    /// pass 0, Green 1, Red 2 and Yellow 3. These must equal the values of the matching
    /// EPlayerColor members, because each receiver casts the integer straight back to the enum.
    /// When CheckOnline fails, nothing is sent and nothing changes locally.
    /// </summary>
    public void N_CancelPlayerCharacterBlue()
    {
        if (!CheckOnline()) { return; }
        // Printed only while the debug flag on GeneralManager is set; the same text is used by
        // every sender in this region and does not affect what is sent.
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        // The first argument is this machine's guid from the legacy Network API, used as the
        // sender id. The second is the payload built by nFM.EncodeAndTransmit from the receiver's
        // name and its arguments. The string must match the receiver method's name exactly, so
        // renaming RpcCancelPlayerCharacter means updating every sender string that names it.
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelPlayerCharacter", 0));

    }
    /// <summary>
    /// Receiver for the cancel request. It reports through CmdRpcCallback before the switch, so the
    /// report goes out even when the color is unknown and the switch only logs an error. Example:
    /// with enum values matching the sender indices, playerColor 2 from N_CancelPlayerCharacterRed
    /// selects the Red case and calls L_CancelPlayerCharacterRed.
    /// </summary>
    [NetworkFunction]
    private void RpcCancelPlayerCharacter(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        // Goes through GeneralManager's LocalOnlinePlayer rather than this instance, because Unity
        // networking only sends Commands from the local player object, whichever OnlinePlayer
        // received the call.
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_CancelPlayerCharacterBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_CancelPlayerCharacterGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_CancelPlayerCharacterRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_CancelPlayerCharacterYellow();
                break;
            // Any integer outside the four handled colors lands here. The error shows the cast
            // value, and PrepareGameManager is left untouched.
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
    }
    /// <summary>
    /// Same flow as the Blue sender, with index 1.
    /// </summary>
    public void N_CancelPlayerCharacterGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelPlayerCharacter", 1));
    }
    /// <summary>
    /// Same flow, with index 2.
    /// </summary>
    public void N_CancelPlayerCharacterRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelPlayerCharacter", 2));
    }
    /// <summary>
    /// Same flow, with index 3.
    /// </summary>
    public void N_CancelPlayerCharacterYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelPlayerCharacter", 3));
    }

    /// <summary>
    /// Asks the receiving side to open the Blue name customization, sending index 0 as the other
    /// Blue senders do.
    /// </summary>
    public void N_OpenCustomizeNameBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomName", 0));
    }
    /// <summary>
    /// Unlike the cancel receiver, this one dispatches first and reports through CmdRpcCallback
    /// only afterwards. An unknown color returns from the default case before the report, so no
    /// report is sent for it.
    /// </summary>
    [NetworkFunction]
    private void RpcOpenCustomName(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_OpenCustomizeNameBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_OpenCustomizeNameGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_OpenCustomizeNameRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_OpenCustomizeNameYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
        // Reached only when the switch matched one of the four colors.
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }
    /// <summary>
    /// Green counterpart, sending index 1 to RpcOpenCustomName.
    /// </summary>
    public void N_OpenCustomizeNameGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomName", 1));

    }
    public void N_OpenCustomizeNameRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomName", 2));
    }
    public void N_OpenCustomizeNameYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomName", 3));
    }

    /// <summary>
    /// Opens the Blue name input field on the receiving side. The receiver name differs from the
    /// RpcOpenCustomName senders above, so the two sets of strings must not be mixed up.
    /// </summary>
    public void N_OpenCustomInputNameBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomInputName", 0));
    }
    /// <summary>
    /// Same shape as RpcOpenCustomName: dispatch to the per-color L_OpenCustomInputName method,
    /// then report only if a color matched.
    /// </summary>
    [NetworkFunction]
    private void RpcOpenCustomInputName(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_OpenCustomInputNameBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_OpenCustomInputNameGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_OpenCustomInputNameRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_OpenCustomInputNameYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }
    /// <summary>
    /// Green counterpart, with index 1.
    /// </summary>
    public void N_OpenCustomInputNameGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomInputName", 1));
    }
    public void N_OpenCustomInputNameRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomInputName", 2));
    }
    public void N_OpenCustomInputNameYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomInputName", 3));
    }

    /// <summary>
    /// Receiver for opening the pronoun editor, with its senders below. As in the other open
    /// receivers, the report comes after dispatch and is skipped for an unknown color.
    /// </summary>
    [NetworkFunction]
    private void RpcOpenCustomizePronoun(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_OpenCustomizePronounBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_OpenCustomizePronounGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_OpenCustomizePronounRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_OpenCustomizePronounYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }
    /// <summary>
    /// Sends index 0, so the receiver above opens the Blue pronoun editor.
    /// </summary>
    public void N_OpenCustomizePronounBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomizePronoun", 0));
    }
    /// <summary>
    /// Green counterpart, with index 1.
    /// </summary>
    public void N_OpenCustomizePronounGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomizePronoun", 1));
    }
    public void N_OpenCustomizePronounRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomizePronoun", 2));
    }
    public void N_OpenCustomizePronounYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcOpenCustomizePronoun", 3));
    }

    /// <summary>
    /// Takes the color first and the pronoun second, so its senders encode (index, pronoun) in that
    /// order; the argument order passed to EncodeAndTransmit has to line up with this parameter
    /// list. The pronoun is handed to the per-color L_ method as received. The report comes after
    /// dispatch and is skipped for an unknown color.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmCustomizePronoun(int playerColor, string pronoun)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_ConfirmCustomizePronounBlue(pronoun);
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_ConfirmCustomizePronounGreen(pronoun);
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_ConfirmCustomizePronounRed(pronoun);
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_ConfirmCustomizePronounYellow(pronoun);
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
    }
    public void N_ConfirmCustomizePronounBlue(string aPronoun)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        // Example: N_ConfirmCustomizePronounBlue("they") encodes "RpcConfirmCustomizePronoun", 0,
        // "they", which the receiver hands to L_ConfirmCustomizePronounBlue("they").
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizePronoun", 0, aPronoun));
    }
    /// <summary>
    /// Green counterpart, with index 1 ahead of the pronoun.
    /// </summary>
    public void N_ConfirmCustomizePronounGreen(string aPronoun)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizePronoun", 1, aPronoun));
    }
    public void N_ConfirmCustomizePronounRed(string aPronoun)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizePronoun", 2, aPronoun));
    }
    public void N_ConfirmCustomizePronounYellow(string aPronoun)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizePronoun", 3, aPronoun));
    }

    /// <summary>
    /// The name-confirm senders put the name first and the index second, the reverse of the pronoun
    /// senders, to match RpcConfirmCustomizeName(string, int). Example:
    /// N_ConfirmCustomizeNameBlue("abc") encodes "RpcConfirmCustomizeName", "abc", 0.
    /// </summary>
    public void N_ConfirmCustomizeNameBlue(string aNameToSet)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizeName", aNameToSet, 0));
    }
    /// <summary>
    /// Reports through CmdRpcCallback before dispatch, so the report is sent even when the color
    /// falls to default. The name is passed to the per-color L_ConfirmCustomizeName method as
    /// received.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmCustomizeName(string nameToSet, int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_ConfirmCustomizeNameBlue(nameToSet);
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_ConfirmCustomizeNameGreen(nameToSet);
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_ConfirmCustomizeNameRed(nameToSet);
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_ConfirmCustomizeNameYellow(nameToSet);
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
    }
    /// <summary>
    /// Green counterpart, with the name followed by index 1.
    /// </summary>
    public void N_ConfirmCustomizeNameGreen(string aNameToSet)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizeName", aNameToSet, 1));
    }
    public void N_ConfirmCustomizeNameRed(string aNameToSet)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizeName", aNameToSet, 2));
    }
    public void N_ConfirmCustomizeNameYellow(string aNameToSet)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcConfirmCustomizeName", aNameToSet, 3));
    }

    /// <summary>
    /// Cancels the Blue name input on the receiving side, with index 0.
    /// </summary>
    public void N_CancelNameInputBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelNameInput", 0));
    }
    /// <summary>
    /// Reports first, then dispatches, like the cancel-character receiver, so the report is sent
    /// for any color value.
    /// </summary>
    [NetworkFunction]
    private void RpcCancelNameInput(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_CancelNameInputBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_CancelNameInputGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_CancelNameInputRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_CancelNameInputYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
    }
    /// <summary>
    /// Green counterpart, with index 1.
    /// </summary>
    public void N_CancelNameInputGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelNameInput", 1));
    }
    public void N_CancelNameInputRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelNameInput", 2));
    }
    public void N_CancelNameInputYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelNameInput", 3));
    }

    /// <summary>
    /// Cancels the Blue pronoun editor on the receiving side, with index 0.
    /// </summary>
    public void N_CancelCustomizePronounBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizePronoun", 0));
    }
    /// <summary>
    /// Reports before the switch, as the other cancel receivers do.
    /// </summary>
    [NetworkFunction]
    private void RpcCancelCustomizePronoun(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_CancelCustomizePronounBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_CancelCustomizePronounGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_CancelCustomizePronounRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_CancelCustomizePronounYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
    }
    /// <summary>
    /// Green counterpart, with index 1.
    /// </summary>
    public void N_CancelCustomizePronounGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizePronoun", 1));
    }
    public void N_CancelCustomizePronounRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizePronoun", 2));
    }
    public void N_CancelCustomizePronounYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizePronoun", 3));
    }

    /// <summary>
    /// Cancels the Blue name customization on the receiving side, with index 0.
    /// </summary>
    public void N_CancelCustomizeNameBlue()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizeName", 0));
    }
    /// <summary>
    /// Reports before the switch, then calls the per-color L_CancelCustomizeName method; an unknown
    /// color only logs.
    /// </summary>
    [NetworkFunction]
    private void RpcCancelCustomizeName(int playerColor)
    {
        NGameConstants.EPlayerColor pC = (NGameConstants.EPlayerColor)playerColor;
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        switch (pC)
        {
            case NGameConstants.EPlayerColor.Blue:
                PrepareGameManager.Instance.L_CancelCustomizeNameBlue();
                break;
            case NGameConstants.EPlayerColor.Green:
                PrepareGameManager.Instance.L_CancelCustomizeNameGreen();
                break;
            case NGameConstants.EPlayerColor.Red:
                PrepareGameManager.Instance.L_CancelCustomizeNameRed();
                break;
            case NGameConstants.EPlayerColor.Yellow:
                PrepareGameManager.Instance.L_CancelCustomizeNameYellow();
                break;
            default:
                Debug.LogError("Unknown player color: " + pC);
                return;
        }
    }
    /// <summary>
    /// Green counterpart, with index 1.
    /// </summary>
    public void N_CancelCustomizeNameGreen()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizeName", 1));
    }
    public void N_CancelCustomizeNameRed()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizeName", 2));
    }
    public void N_CancelCustomizeNameYellow()
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdCallFuncOnAllClientsQueue(Network.player.guid, nFM.EncodeAndTransmit("RpcCancelCustomizeName", 3));
    }

    /// <summary>
    /// Unlike the other senders, this one queues nothing itself. It hands aClientId to
    /// CallCmdConfirmBlueData, and the queuing happens inside CmdConfirmBlueData. aClientId comes
    /// from the caller and is the id the Blue color gets assigned to.
    /// </summary>
    public void N_ConfirmBlueData(string aClientId)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdConfirmBlueData(aClientId);
    }
    /// <summary>
    /// Marked [Command], so under Unity networking it runs on the server. It notifies the focus
    /// change, records Blue as owned by aClientId in GeneralManager, then queues RpcConfirmBlueData
    /// with aClientId as the sender id instead of this machine's guid. Recording first means the
    /// assignment is already stored when the confirm call is queued.
    /// </summary>
    [Command]
    private void CmdConfirmBlueData(string aClientId)
    {
        Online_NotifyPlayerFocusChangeAction();

        GeneralManager.Instance.AssignPlayerColorToClientId(NGameConstants.EPlayerColor.Blue, aClientId);
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmBlueData"));
    }
    /// <summary>
    /// Takes no color argument, because each color has its own receiver. With no color check that
    /// could skip it, the report through CmdRpcCallback always goes out before L_ConfirmBlueData
    /// runs.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmBlueData()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        PrepareGameManager.Instance.L_ConfirmBlueData();
    }
    /// <summary>
    /// Green counterpart of N_ConfirmBlueData: same online check, then the Green Command.
    /// </summary>
    public void N_ConfirmGreenData(string aClientId)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdConfirmGreenData(aClientId);
    }
    /// <summary>
    /// Same order as the Blue Command, with EPlayerColor.Green and the Green receiver.
    /// </summary>
    [Command]
    private void CmdConfirmGreenData(string aClientId)
    {
        Online_NotifyPlayerFocusChangeAction();

        GeneralManager.Instance.AssignPlayerColorToClientId(NGameConstants.EPlayerColor.Green, aClientId);
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmGreenData"));
    }
    /// <summary>
    /// Reports, then applies L_ConfirmGreenData.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmGreenData()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        PrepareGameManager.Instance.L_ConfirmGreenData();
    }
    /// <summary>
    /// Red counterpart of N_ConfirmBlueData.
    /// </summary>
    public void N_ConfirmRedData(string aClientId)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdConfirmRedData(aClientId);
    }
    /// <summary>
    /// Same order as the Blue Command, with EPlayerColor.Red and the Red receiver.
    /// </summary>
    [Command]
    private void CmdConfirmRedData(string aClientId)
    {
        Online_NotifyPlayerFocusChangeAction();

        GeneralManager.Instance.AssignPlayerColorToClientId(NGameConstants.EPlayerColor.Red, aClientId);
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmRedData"));
    }
    /// <summary>
    /// Reports, then applies L_ConfirmRedData.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmRedData()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        PrepareGameManager.Instance.L_ConfirmRedData();
    }
    /// <summary>
    /// Yellow counterpart of N_ConfirmBlueData.
    /// </summary>
    public void N_ConfirmYellowData(string aClientId)
    {
        if (!CheckOnline()) { return; }
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log(">>R>> Send RESET callback (" + Network.player.guid + ")"); }
        CallCmdConfirmYellowData(aClientId);
    }
    /// <summary>
    /// Same order as the Blue Command, with EPlayerColor.Yellow and the Yellow receiver.
    /// </summary>
    [Command]
    private void CmdConfirmYellowData(string aClientId)
    {
        Online_NotifyPlayerFocusChangeAction();

        GeneralManager.Instance.AssignPlayerColorToClientId(NGameConstants.EPlayerColor.Yellow, aClientId);
        CallCmdCallFuncOnAllClientsQueue(aClientId, nFM.EncodeAndTransmit("RpcConfirmYellowData"));
    }
    /// <summary>
    /// Reports, then applies L_ConfirmYellowData.
    /// </summary>
    [NetworkFunction]
    private void RpcConfirmYellowData()
    {
        if (GeneralManager.Instance.Debug_PrintOnlineRpcRequests) { Debug.Log("==R== RPC. " + Network.player.guid); }
        GeneralManager.Instance.LocalOnlinePlayer.CmdRpcCallback(Network.player.guid);
        PrepareGameManager.Instance.L_ConfirmYellowData();
    }
    #endregion

    #region PopQuizManager Functions [CLIENT to SERVER for ALL]
    /// <summary>
    /// Every machine that calls this disables all input through InputManager, whether or not it
    /// goes on to start the intro; nothing in this method turns input back on. There is no
    /// CheckOnline guard here, unlike the senders above.
    /// </summary>
    public void N_OnlineStartPopQuizIntroEvent() //[Client to Server] start popquiz (PLAY INTRO CUTSCENE)
    {
        InputManager.Instance.IsFullyDisabled = true; //disable pressing anything
        // Only the server, and only while PopQuizManager_Intro reports the intro as not yet
        // played, starts the waiting coroutine; on clients the method ends after disabling input.
        if (isServer && !PopQuizManager_Intro.Instance.IsIntroEventPlayed()) { StartCoroutine(CoWaitToPlayPopQuizIntroEvent()); }
    }
    /// <summary>
    /// Server-side coroutine that holds back the intro broadcast until GeneralManager reports every
    /// client loaded, then waits a further fixed delay.
    /// </summary>
    private IEnumerator CoWaitToPlayPopQuizIntroEvent()
    {
        // Checks once per frame, since yield return null resumes on the next frame. It keeps
        // waiting for as long as the check returns false.
        while (!GeneralManager.Instance.IsOnlineSceneAllClientsLoaded()) //wait until all clients are loaded
        {
            yield return null;
        }
        // The 2 second pause is measured in scaled game time, because WaitForSeconds follows
        // Time.timeScale.
        yield return new WaitForSeconds(2f);

        // Sent once per coroutine run, after which the coroutine ends.
        CallRpcOnlineStartPopQuizIntroEvent();

    }
    #endregion
}
