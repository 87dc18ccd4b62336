/*
 * Scans event text for tags wrapped in percent signs and logs a warning for each one that is not a
 * recognised placeholder. CheckGenreTags walks the string, cutting out each %...% pair, and passes
 * the enclosed name to CheckGenreTagsCutre. CheckGenreTagsCutre matches that name
 * case-insensitively against fixed names and a VERB_ pattern. Nothing is returned or changed; the
 * only effect is Unity console output.
 */
using System;
using UnityEngine;

public partial class EventManagerEditor_Helper : MonoBehaviour
{
    /// <summary>
    /// Works on a local copy of the text and removes each percent sign it processes, so the loop
    /// ends once none remain or a single unpaired one is left.
    /// </summary>
    private void CheckGenreTags(string aText)
    {
        while (aText.Contains("%"))
        {
            string text = aText;
            int num = text.IndexOf('%');
            // Drops the opening '%', so num now indexes the first character of the candidate tag
            // in text.
            text = text.Substring(0, num) + text.Substring(num + 1);
            if (text.Contains("%"))
            {
                string text2 = text.Substring(num, text.IndexOf('%') - num);
                // A span containing a space is treated as plain text, and only the first '%' is
                // consumed. In "50% of %HESHE%" the span " of " is skipped, so the '%' before
                // HESHE opens the next candidate.
                if (text2.Contains(" "))
                {
                    aText = text;
                }
                else
                {
                    // An empty span from "%%" reaches this check and fails it, so it is reported.
                    if (!this.CheckGenreTagsCutre(text2))
                    {
                        Debug.LogWarning(string.Concat(new string[]
                        {
                            "ERROR! Invalid Genre tag: %",
                            text2,
                            "%"
                        }));
                    }
                    // Removes the closing '%', so "Hi %HESHE% now" becomes "Hi HESHE now" before
                    // the next pass.
                    aText = text.Substring(0, text.IndexOf('%')) + text.Substring(text.IndexOf('%') + 1);
                }
            }
            else
            {
                // A lone '%' with no partner ends the scan without any warning.
                break;
            }
        }
    }

    private bool CheckGenreTagsCutre(string aTag)
    {
        // Upper-casing makes matching case-insensitive, so "heshe" passes as HESHE.
        aTag = aTag.ToUpper();
        if (aTag == "CURRENTPLAYERNAME")
        {
            return true;
        }
        if (aTag == "CURRENTPLAYERNAMECAPS")
        {
            return true;
        }
        if (aTag == "ANYPLAYERNAME")
        {
            return true;
        }
        if (aTag == "PLAYERNAMEBLUE")
        {
            return true;
        }
        if (aTag == "PLAYERNAMEGREEN")
        {
            return true;
        }
        if (aTag == "PLAYERNAMERED")
        {
            return true;
        }
        if (aTag == "PLAYERNAMEYELLOW")
        {
            return true;
        }
        if (aTag == "OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "CURRENTLOCATION")
        {
            return true;
        }
        if (aTag == "HESHE")
        {
            return true;
        }
        if (aTag == "HIMHER")
        {
            return true;
        }
        if (aTag == "HISHER")
        {
            return true;
        }
        if (aTag == "HIMSELFHERSELF")
        {
            return true;
        }
        if (aTag == "BROTHERSISTER")
        {
            return true;
        }
        if (aTag == "MANWOMAN")
        {
            return true;
        }
        if (aTag == "KINGQUEEN")
        {
            return true;
        }
        if (aTag == "PRINCEPRINCESS")
        {
            return true;
        }
        if (aTag == "KNIGHTKNIGHTESS")
        {
            return true;
        }
        if (aTag == "MRMRS")
        {
            return true;
        }
        if (aTag == "HESHE_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "HIMHER_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "HISHER_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "HIMSELFHERSELF_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "BROTHERSISTER_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "MANWOMAN_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "KINGQUEEN_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "PRINCEPRINCESS_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "KNIGHTKNIGHTESS_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "MRMRS_OTHERPLAYER1")
        {
            return true;
        }
        if (aTag == "HESHE_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "HIMHER_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "HISHER_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "HIMSELFHERSELF_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "BROTHERSISTER_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "MANWOMAN_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "KINGQUEEN_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "PRINCEPRINCESS_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "KNIGHTKNIGHTESS_OTHERPLAYER2")
        {
            return true;
        }
        if (aTag == "MRMRS_OTHERPLAYER2")
        {
            return true;
        }
        // Matches VERB_ anywhere in the tag, not only at the start. After VERB_ and the player
        // suffixes are stripped, the rest must split on '_' into exactly two forms. For example,
        // "VERB_IS_ARE_OTHERPLAYER1" leaves "IS_ARE", which splits into ["IS","ARE"] and passes.
        if (aTag.Contains("VERB_"))
        {
            string text = aTag.Replace("VERB_", string.Empty);
            text = text.Replace("_OTHERPLAYER1", string.Empty);
            text = text.Replace("_OTHERPLAYER2", string.Empty);
            string[] array = text.Split(new char[]
            {
                '_'
            });
            // One form or three or more forms log this note and fall through to the final return
            // false, so the caller also logs its own invalid-tag warning.
            if (array.Length != 2)
            {
                Debug.Log("WARNING! Invalid verb tag (not 2 verb forms)");
            }
            else
            {
                return true;
            }
        }
        if (aTag == "WEEKS")
        {
            return true;
        }
        return false;
    }
}
