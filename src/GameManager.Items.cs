/*
 * Records items bought by players and applies each item's effects, and prepares the cafeteria
 * layout for a turn as strings and integers. Purchases go through SetPlayerGotItem, which updates
 * the per-player item lists in mPlayersItems. Effects are applied only on a first purchase, and
 * they target CurrentPlayerColor. The lookups DoesPlayerHaveItem, SomeoneHasItem and
 * DoesPlayerHaveNarrativeItem read the same lists. CalculateCafeteriaEventsAndNpcsForThisTurn
 * shuffles five tables, places four cafeteria events and the shop table, and encodes the speakers
 * and seats with the '|' and ';' string helpers, whose Parse counterparts read those strings back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using NGameConstants;

public partial class GameManager : MonoBehaviour
{
    // Setters
    public void SetPlayerGotItem(EPlayerColor aPlayer, string aItem, Sprite aItemSprite)
    {
        // Item names are upper-cased before any lookup, so the stored names, the switch labels and
        // DoesPlayerHaveItem all compare in upper case.
        aItem = aItem.ToUpper();

        // Stays false when the player already owns the item, so a repeat purchase applies no
        // effect and registers no progress, yet still reaches the inventory update below.
        bool lActuallyBought = false;
        // There are three cases: a player entry with a null list, a player entry with an existing
        // list, and no entry at all. Each one ends with a non-null list holding aItem, which the
        // Count - 1 index below relies on.
        if (mPlayersItems.ContainsKey(aPlayer))
        {
            // A player key can be present with a null list, so the list is created here rather
            // than calling Add on null.
            if (mPlayersItems[aPlayer] == null)
            {
                mPlayersItems[aPlayer] = new List<string> { aItem };
                lActuallyBought = true;
            }
            else
            {
                // Duplicates are never added, so each item name appears at most once per player.
                if (mPlayersItems[aPlayer].Contains(aItem) == false)
                {
                    mPlayersItems[aPlayer].Add(aItem);
                    lActuallyBought = true;
                }
                else
                {
                    GeneralManager.Instance.LogToFileOrConsole("Already had that item!", false, true);
                }
            }
        }
        else
        {
            // First item for this player: the key and its list are created together.
            mPlayersItems.Add(aPlayer, new List<string> { aItem });
            lActuallyBought = true;
        }
        // The log line names CurrentPlayerColor, not aPlayer.
        if (GeneralManager.Instance.Debug_EnabledLog)
        {
            GeneralManager.Instance.LogToFileOrConsole("--- " + CurrentPlayerColor + " purchased: <b>" + aItem + "</b>", false, false);
        }

        // Effects of items are applied locally only, as there is no chance for a player to boost another one's stats
        if (lActuallyBought)
        {
            // Cases match the upper-cased name exactly, and an unknown item matches no case and
            // changes no stat. Every effect targets Instance.CurrentPlayerColor rather than
            // aPlayer, so callers are expected to pass the current player. Most cases pair each
            // stat change with a ShopManager feedback call, whose integer argument counts 0, 1, 2
            // and so on within the case.
            switch (aItem)
            {
                // Standard
                case "CREATIVITY":
                    // The five standard items each raise one stat by 5 and play that stat's
                    // feedback with default arguments.
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity);
                    break;
                case "GLASSES":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun);
                    break;
                case "LATIN":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm);
                    break;
                case "RUSSIANNOVEL":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts);
                    break;
                case "TATTOO":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 5);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness);
                    break;
                case "PRMANAGER":
                    // Applies the GoodRelationship modifier once to each of the first six entries
                    // of GetLovableNpcs, one NPC per call. GetLovableNpcs must therefore return at
                    // least six names, or indexing throws.
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[0] }, true, EEventType.GoodRelationship);
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[1] }, true, EEventType.GoodRelationship);
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[2] }, true, EEventType.GoodRelationship);
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[3] }, true, EEventType.GoodRelationship);
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[4] }, true, EEventType.GoodRelationship);
                    Instance.ApplyLoveModificatorsForCurrentPlayer(new string[] { GameConstants.GetLovableNpcs()[5] }, true, EEventType.GoodRelationship);
                    ShopManager.Instance.ActivateLoveFeedbackFx();
                    break;

                // DLC Dark Basement
                case "COCAINE":
                    // Net effect: Boldness +4, Fun +3, Smarts -7. Rises use GoUp feedback and the
                    // fall uses Vibrate, with the integer argument counting 0, 1, 2.
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.GoUp, true, 0, 0f, 0f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 3);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.GoUp, true, 1, 0f, 0f);
                    // The trailing false is passed to every DecreaseStat call in this file.
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 7, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "SLAVE":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 8);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.GoUp, true, 0, 0, 0.5f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.GoUp, true, 1, 0f, 0f);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    // Charm is lowered here, but its feedback goes through the custom throws call
                    // below rather than ActivateStatFeedbackFx.
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 10, false);
                    // Use "throws" custom, to get delay
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Charm, 3);
                    break;
                case "PENGUIN":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.GoUp, true, 0, 0f, 0f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 4);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm, ShopManager.EStatFxType.GoUp, true, 1, 0f, 0f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 2);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity, ShopManager.EStatFxType.GoUp, true, 2, 0f, 0f);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 2);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.GoUp, true, 3, 0f, 0f);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 12, false);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Smarts, 4);
                    break;
                case "TAMPON":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm, ShopManager.EStatFxType.Vibrate, false, 0, 0f, 0f);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 2, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    AchievementsWrapper.SetAchievement(EAchievement.PERV);
                    break;
                case "COAL":
                    AchievementsWrapper.SetAchievement(EAchievement.YOU_WERE_NAUGHTY);
                    // Each of the six stats is read and then decreased by its own value, so every
                    // positive stat ends at 0. For example, Smarts 7 gives DecreaseStat(…, 7),
                    // which leaves 0. A stat already at 0 or below is skipped.
                    int lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Smarts);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, lAmount_ToSubstract, false);
                    }
                    lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Boldness);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, lAmount_ToSubstract, false);
                    }
                    lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Creativity);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, lAmount_ToSubstract, false);
                    }
                    lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Charm);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, lAmount_ToSubstract, false);
                    }
                    lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Fun);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Fun, lAmount_ToSubstract, false);
                    }
                    lAmount_ToSubstract = StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Money);
                    if (lAmount_ToSubstract > 0)
                    {
                        StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Money, lAmount_ToSubstract, false);
                    }
                    // The feedback calls run after all six decreases and are indexed 0 to 5 in the
                    // same stat order.
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Smarts, 0);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Boldness, 1);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Creativity, 2);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Charm, 3);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Fun, 4);
                    ShopManager.Instance.CustomStatFeedbackFx_Throws(EStat.Money, 5);
                    break;
                case "LEECARVALLO":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 1, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 1, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 1, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 1, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 1, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Money, 1, false);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts, ShopManager.EStatFxType.Vibrate, false, 0, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm, ShopManager.EStatFxType.Vibrate, false, 3, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.Vibrate, false, 4, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Money, ShopManager.EStatFxType.Vibrate, false, 5, 0f, 0f);

                    // Activate bonestorm
                    GeneralManager.Instance.IsPresentBonestormUnlocked = true;
                    break;

                // DLC Final
                case "SWEATER":
                    // The four items in this group (Sweater, Sock, Gun, Satanist kit) each lower
                    // two stats by 5 and raise one stat by 15. The raised stat gets the custom Ups
                    // feedback at index 0, and the two lowered stats vibrate at indices 1 and 2.
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 5, false);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 15);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Charm, 0);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "SOCK":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 5, false);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 15);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Creativity, 0);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Boldness, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Fun, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "GUN":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 5, false);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 15);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Boldness, 0);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "SATANISTKIT":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 5, false);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 15);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Smarts, 0);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Creativity, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "BONESTORM":
                    // Follows the same pattern as the four items above, with Fun as the raised
                    // stat.
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 5, false);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 15);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Fun, 0);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Smarts, ShopManager.EStatFxType.Vibrate, false, 1, 0f, 0f);
                    ShopManager.Instance.ActivateStatFeedbackFx(EStat.Charm, ShopManager.EStatFxType.Vibrate, false, 2, 0f, 0f);
                    break;
                case "LOTTERY":
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 5, false);
                    StatsManager.Instance.DecreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 5, false);
                    // The amount is whatever brings Money up to 99. For example, Money 20 gives
                    // 79. If Money is already 99 or more, the result is 0 or negative and the loop
                    // below adds nothing.
                    int lAmount_ToAdd2 = 99 - StatsManager.Instance.GetStatInt(Instance.CurrentPlayerColor, EStat.Money);

                    // Adds the amount in steps of at most 19. Tracing 79: four steps of 19 leave
                    // 3, and a last step adds 3, for five IncreaseStat calls in total.
                    while (lAmount_ToAdd2 > 0)
                    {
                        if (lAmount_ToAdd2 > 19)
                        {
                            StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Money, 19);
                            lAmount_ToAdd2 -= 19;
                        }
                        else
                        {
                            StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Money, lAmount_ToAdd2);
                            lAmount_ToAdd2 = 0;
                        }
                    }
                    // Five Money Ups feedbacks at indices 0 to 4 are followed by a vibrate
                    // sequence at index 5, whatever amount was actually added.
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Money, 0);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Money, 1);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Money, 2);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Money, 3);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Money, 4);
                    ShopManager.Instance.CustomStatFeedbackFx_VibrateSequence(5);
                    break;
                case "SALAD":
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Smarts, 10);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Boldness, 10);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Creativity, 10);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Charm, 10);
                    StatsManager.Instance.IncreaseStat(Instance.CurrentPlayerColor, EStat.Fun, 10);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Smarts, 0);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Boldness, 1);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Creativity, 2);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Charm, 3);
                    ShopManager.Instance.CustomStatFeedbackFx_Ups(EStat.Fun, 4);
                    break;
                case "VALERIEDATE":
                    // This item has no stat change. It only calls
                    // StopManagingUnsuccesfullShopVisits.
                    StopManagingUnsuccesfullShopVisits();
                    break;

                // Narrator item
                case "NARRATORHAT":
                    // Clears the narrator plotline penalty and its blocked-waiting flag on
                    // GeneralManager.
                    GeneralManager.Instance.Progress_NarratorPlotline_Penalty = 0;
                    GeneralManager.Instance.Progress_NarratorPlotline_BlockedWaiting = false;
                    break;
            }

            // Record the bought item
            if (ShopManager.Instance.IsModItem(aItem) == false)
            {
                // Runs only for a first purchase, and only when ShopManager does not report the
                // item as a mod item.
                GeneralManager.Instance.RegisterProgress_ItemBought(aItem);
            }
        }

        // Add to player inventory, even if already had it, to remove from shelf
        StatsManager.Instance.SetNewItemForPlayer(aPlayer, mPlayersItems[aPlayer].Count - 1, aItemSprite);

        // For narration, check if new narrative item
        if (DoesPlayerHaveNarrativeItem(aPlayer))
        {
            // Called on every purchase, so a player who already held a narrative item triggers the
            // cancellation again even when the item just bought is not narrative.
            EventManager.Instance.CancelBigPlotlinesForPlayer(aPlayer);
        }
    }
    // Getters
    public bool DoesPlayerHaveItem(EPlayerColor aPlayer, string aItem)
    {
        // Upper-casing matches the form in which SetPlayerGotItem stores names. A missing player
        // entry and a null list both give false.
        aItem = aItem.ToUpper();

        List<string> lPlayerItems = null;
        if (mPlayersItems.TryGetValue(aPlayer, out lPlayerItems))
        {
            if (lPlayerItems != null)
            {
                if (lPlayerItems.Contains(aItem) == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool SomeoneHasItem(string aItemName)
    {
        // Loops through ActivePlayers until the first owner is found. Only whether an owner exists
        // is returned, and no players means false.
        EPlayerColor lItemOwner = EPlayerColor.Invalid;
        for (int i = 0; i < ActivePlayers.Count; i++)
        {
            if (DoesPlayerHaveItem(ActivePlayers[i], aItemName))
            {
                lItemOwner = ActivePlayers[i];
                break;
            }
        }

        return (lItemOwner != EPlayerColor.Invalid);
    }
    public bool DoesPlayerHaveNarrativeItem(EPlayerColor aPlayer)
    {
        // Unlike DoesPlayerHaveItem, this does not upper-case anything. It asks ShopManager
        // whether any stored name is narrative and returns true at the first match.
        List<string> lPlayerItems = null;
        if (mPlayersItems.TryGetValue(aPlayer, out lPlayerItems))
        {
            if (lPlayerItems != null)
            {
                for (int i = 0; i < lPlayerItems.Count; i++)
                {
                    if (ShopManager.Instance.IsNarrativeItem(lPlayerItems[i]))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Joins names within a table with ';' and tables with '|'. A null table contributes nothing
    /// between its separators, so [["A","B"], null, ["C"]] becomes "A;B||C".
    /// </summary>
    string ConvertToOnlineString_SpeakersPerTable(List<List<string>> aSpeakersPerTable)
    {
        // Built by repeated string concatenation, and an empty outer list gives an empty string.
        string lResult = string.Empty;
        for (int i = 0; i < aSpeakersPerTable.Count; i++)
        {
            if (aSpeakersPerTable[i] != null)
            {
                for (int j = 0; j < aSpeakersPerTable[i].Count; j++)
                {
                    lResult += aSpeakersPerTable[i][j];
                    if (j < aSpeakersPerTable[i].Count - 1)
                    {
                        lResult += ";";
                    }
                }
            }
            // No '|' follows the last table, so the number of tables equals the number of '|' plus
            // one.
            if (i < aSpeakersPerTable.Count - 1)
            {
                lResult += "|";
            }
        }
        return lResult;
    }
    /// <summary>
    /// Reverses ConvertToOnlineString_SpeakersPerTable by splitting on '|' and then on ';'. Every
    /// segment becomes a list, so a null table that was written as nothing comes back as a list
    /// holding one empty string: "A;B||C" gives [["A","B"], [""], ["C"]].
    /// </summary>
    List<List<string>> ParseOnlineString_SpeakersPerTable(string aStringList)
    {
        List<List<string>> lResult = new List<List<string>>();
        // An empty input still yields one segment, so the result always has at least one inner
        // list.
        string[] lRes_1 = aStringList.Split('|');
        for (int i = 0; i < lRes_1.Length; i++)
        {
            lResult.Add(new List<string>());
            string[] lRes_2 = lRes_1[i].Split(';');
            for (int j = 0; j < lRes_2.Length; j++)
            {
                lResult[i].Add(lRes_2[j]);
            }
        }
        return lResult;
    }
    /// <summary>
    /// Uses the same '|' and ';' layout as the speaker string, with each seat written by
    /// int.ToString. For example, [[2,4], null] becomes "2;4|".
    /// </summary>
    string ConvertToOnlineString_SpeakersPerTableSeats(List<List<int>> aSpeakersPerTableSeats)
    {
        string lResult = string.Empty;
        for (int i = 0; i < aSpeakersPerTableSeats.Count; i++)
        {
            if (aSpeakersPerTableSeats[i] != null)
            {
                for (int j = 0; j < aSpeakersPerTableSeats[i].Count; j++)
                {
                    lResult += aSpeakersPerTableSeats[i][j].ToString();
                    if (j < aSpeakersPerTableSeats[i].Count - 1)
                    {
                        lResult += ";";
                    }
                }
            }
            if (i < aSpeakersPerTableSeats.Count - 1)
            {
                lResult += "|";
            }
        }
        return lResult;
    }
    /// <summary>
    /// Reverses ConvertToOnlineString_SpeakersPerTableSeats. "2;4|" parses to [[2,4], [0]], because
    /// the empty segment is read as a single 0.
    /// </summary>
    List<List<int>> ParseOnlineString_SpeakersPerTableSeats(string aStringList)
    {
        List<List<int>> lResult = new List<List<int>>();
        string[] lRes_1 = aStringList.Split('|');
        for (int i = 0; i < lRes_1.Length; i++)
        {
            lResult.Add(new List<int>());
            string[] lRes_2 = lRes_1[i].Split(';');
            for (int j = 0; j < lRes_2.Length; j++)
            {
                // Empty entries become 0 instead of being passed to int.Parse, which would throw
                // on them. Any other non-numeric text still throws.
                if (lRes_2[j] != string.Empty && lRes_2[j] != null)
                {
                    lResult[i].Add(int.Parse(lRes_2[j]));
                }
                else
                {
                    lResult[i].Add(0);
                }
            }
        }
        return lResult;
    }
    /// <summary>
    /// Fills the fourteen out values that describe the cafeteria for one turn. These are an event
    /// per table 1 to 5, the speakers and their seats as encoded strings, the shop table and its
    /// seat, and a free-location string per table. Each error check returns early and leaves every
    /// value not yet assigned at its default.
    /// </summary>
    public void CalculateCafeteriaEventsAndNpcsForThisTurn(out int aTable1Event, out int aTable2Event, out int aTable3Event, out int aTable4Event, out int aTable5Event, out string aStringList_SpeakersPerTable, out string aStringList_SpeakersPerTableSeats, 
        out int aShopCafeteriaTableThisTurn, out int aShopCafeteriaTableSeat, out string aFreeLocationTable1, out string aFreeLocationTable2, out string aFreeLocationTable3, out string aFreeLocationTable4, out string aFreeLocationTable5)
    {
        // Defaults of LastStandardEvent + 1, empty strings and table and seat 1 are what the
        // caller receives if either error check returns early.
        aTable1Event = EventManager.Instance.LastStandardEvent + 1;
        aTable2Event = EventManager.Instance.LastStandardEvent + 1;
        aTable3Event = EventManager.Instance.LastStandardEvent + 1;
        aTable4Event = EventManager.Instance.LastStandardEvent + 1;
        aTable5Event = EventManager.Instance.LastStandardEvent + 1;
        aStringList_SpeakersPerTable = string.Empty;
        aStringList_SpeakersPerTableSeats = string.Empty;
        aShopCafeteriaTableThisTurn = 1;
        aShopCafeteriaTableSeat = 1;
        aFreeLocationTable1 = string.Empty;
        aFreeLocationTable2 = string.Empty;
        aFreeLocationTable3 = string.Empty;
        aFreeLocationTable4 = string.Empty;
        aFreeLocationTable5 = string.Empty;

        // Shuffle the tables to place the cafeteria events on
        List<int> lSpecialEventsTables = new List<int>();
        // Tables are numbered 1 to 5 and shuffled in place by a Fisher–Yates pass.
        lSpecialEventsTables.Add(1);
        lSpecialEventsTables.Add(2);
        lSpecialEventsTables.Add(3);
        lSpecialEventsTables.Add(4);
        lSpecialEventsTables.Add(5);
        int n = lSpecialEventsTables.Count;
        // UnityEngine.Random.Range with ints excludes its upper bound, so k runs from 0 to n. Each
        // step swaps position n with a random position at or below it.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            int value = lSpecialEventsTables[k];
            lSpecialEventsTables[k] = lSpecialEventsTables[n];
            lSpecialEventsTables[n] = value;
        }

        // Select shop cafeteria seat
        int lShopSeat = lSpecialEventsTables[4];

        // Cafe specials
        int[] lCafeEvents = null;
        List<List<string>> lListOfNpcs = null;
        // EventManager provides the event ids and, per event, a list of NPC names, in matching
        // order.
        EventManager.Instance.CalculateCafeteriaEventsForThisTurn(out lCafeEvents, out lListOfNpcs, false); // Not delayed or waiting for cafeteria

        // Tables are chosen randomly, so repick them if there are not 4 populated tables
        if (GeneralManager.Instance.ActiveExpansion == EExpansionActive.DlcST)
        {
            // For the DlcST expansion, the events are computed a second time, passing true as the
            // third argument, when the first result does not hold four events and four non-null
            // NPC lists. There is only one retry, and its result is then checked like any other.
            bool lRepick = false;
            if (lCafeEvents.Length != 4 || lListOfNpcs.Count != 4)
            {
                lRepick = true;
            }
            if (!lRepick) // one table can be null
            {
                for (int i = 0; i < lListOfNpcs.Count; i++)
                {
                    if (lListOfNpcs[i] == null)
                    {
                        lRepick = true;
                        break;
                    }
                }
            }
            if (lRepick)
            {
                EventManager.Instance.CalculateCafeteriaEventsForThisTurn(out lCafeEvents, out lListOfNpcs, true); // Not delayed or waiting for cafeteria
            }
        }
        // Exactly four events and four NPC lists are required, one for each of the first four
        // shuffled tables. Anything else is logged as an error and the method returns with
        // defaults.
        if (lCafeEvents.Length != 4 || lListOfNpcs.Count != 4)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Wrong number of cafeteria tables events: " + lCafeEvents.Length + ", " + lListOfNpcs.Count, true, false);
            return;
        }

        // Place cafe specials in right order
        int[] lList_CalendarEvents = { -1, -1, -1, -1, -1 };
        // Indexed by table number minus one, and every entry starts as null.
        List<List<string>> lList_SpeakersPerTable3 = new List<List<string>>();
        lList_SpeakersPerTable3.Add(null);
        lList_SpeakersPerTable3.Add(null);
        lList_SpeakersPerTable3.Add(null);
        lList_SpeakersPerTable3.Add(null);
        lList_SpeakersPerTable3.Add(null);
        // For each table, its position j in the shuffled list is found, and the event and NPCs at
        // that same j are used. Only positions 0 to 3 pass the length check, so the table at
        // position 4 keeps -1 and a null NPC list. For example, with [3,5,1,2,4], table 1 sits at
        // j=2 and takes lCafeEvents[2], while table 4 sits at j=4 and stays empty.
        for (int i = 0; i < 5; i++)
        {
            int lIndexFound = -1;
            for (int j = 0; j < lSpecialEventsTables.Count; j++)
            {
                if (lSpecialEventsTables[j] - 1 == i)
                {
                    lIndexFound = j;
                    break;
                }
            }

            if (lIndexFound != -1)
            {
                // With four events, this test excludes only the fifth shuffled position, which is
                // the shop table.
                if (lIndexFound < lCafeEvents.Length)
                {
                    lList_CalendarEvents[i] = lCafeEvents[lIndexFound];
                    lList_SpeakersPerTable3[i] = lListOfNpcs[lIndexFound];
                }
            }
        }

        // Tables with no placed event report -1.
        aTable1Event = lList_CalendarEvents[0];
        aTable2Event = lList_CalendarEvents[1];
        aTable3Event = lList_CalendarEvents[2];
        aTable4Event = lList_CalendarEvents[3];
        aTable5Event = lList_CalendarEvents[4];
        aStringList_SpeakersPerTable = ConvertToOnlineString_SpeakersPerTable(lList_SpeakersPerTable3); // Could be null
        aShopCafeteriaTableThisTurn = lShopSeat;
        // The shop table is the last shuffled entry, lSpecialEventsTables[4], so it is the table
        // left without an event. Its seat is drawn here, before the placement check below.
        aShopCafeteriaTableSeat = GetCafeteriaFreeRandomSeatForTable(lShopSeat);

        // Verifies that the shop table received no event. If this check fails, the events,
        // speakers, shop table and shop seat are already set, but the seat string and the free
        // locations keep their empty defaults.
        if (lList_CalendarEvents[lShopSeat - 1] != -1)
        {
            GeneralManager.Instance.LogToFileOrConsole("ERROR! Misplaced cafeteria shop: " + lCafeEvents.Length + ", " + lListOfNpcs.Count, true, false);
            return;
        }

        // Precalculate random free seats
        List<List<int>> lList_SpeakersPerTableSeat3 = new List<List<int>>();
        // Builds one seat list per table, parallel to the speaker lists. A table with no speakers
        // keeps a null entry, which the encoder writes as an empty segment.
        for (int i = 0; i < lList_SpeakersPerTable3.Count; i++)
        {
            if (lList_SpeakersPerTable3[i] != null)
            {
                lList_SpeakersPerTableSeat3.Add(new List<int>());

                for (int j = 0; j < lList_SpeakersPerTable3[i].Count; j++)
                {
                    // Each speaker's seat is drawn by passing the seats already picked for that
                    // table, which are the list being filled at that moment.
                    lList_SpeakersPerTableSeat3[i].Add(GetCafeteriaFreeRandomSeatForTable_Precalc(lList_SpeakersPerTableSeat3[i]));
                }
            }
            else
            {
                lList_SpeakersPerTableSeat3.Add(null);
            }
        }
        // Encoded with the same layout as the speaker string, so entry j of table i in both
        // strings describes the same speaker.
        aStringList_SpeakersPerTableSeats = ConvertToOnlineString_SpeakersPerTableSeats(lList_SpeakersPerTableSeat3);

        // Precalculate free locations
        string[] lFreeLocs = CalculateCafeteriaFreeLocationsForThisTurn(lList_SpeakersPerTableSeat3, aShopCafeteriaTableThisTurn, aShopCafeteriaTableSeat);
        // CalculateCafeteriaFreeLocationsForThisTurn gets the seat lists and the shop table and
        // seat. The first five entries of its result are copied out in table order 1 to 5.
        aFreeLocationTable1 = lFreeLocs[0];
        aFreeLocationTable2 = lFreeLocs[1];
        aFreeLocationTable3 = lFreeLocs[2];
        aFreeLocationTable4 = lFreeLocs[3];
        aFreeLocationTable5 = lFreeLocs[4];
    }
}
