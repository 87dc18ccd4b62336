/*
 * Text helpers for mod content: capitalizing a word, building random uppercase-alphanumeric
 * strings, replacing listed words with a random friendly phrase or with dashes, and joining items
 * into an English list. The two filters share the word list and the whole-word pattern and differ
 * only in the replacement text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class ModHelpers_Strings
{
    /// <summary>
    /// {0} takes one list entry. \b on both sides limits matches to whole words, and (s?) also
    /// catches a trailing s, so an entry "cat" would match "cat" and "Cats" but not "category".
    /// </summary>
    private const string PATTERN_TEMPLATE   = "\\b({0})(s?)\\b";
    private const string CENSORED_TEXT_DASHES   = "---";

    // ============================================================================================
    internal static string Capitalize(string input)
    {
        // Expects a non-empty string, since First() throws on an empty sequence. For example,
        // "hELLO" gives "Hello".
        string inputL = input.ToLower();
        return input.First().ToString().ToUpper() + inputL.Substring(1);
    }

    // ============================================================================================
    public static string RandomString(int length)
    {
        // Each character is drawn on its own from 36 symbols, using the static System.Random
        // below. Length 0 gives an empty string, and a negative length throws from
        // Enumerable.Repeat.
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
            .Select(s => s[random.Next(s.Length)]).ToArray());
    }

    // ============================================================================================
    internal static string ProfanityFilter(string textToCheck)
    {
        // Range with int arguments excludes the maximum, so any of the four phrases can be picked.
        // The one pick is used for every match in this call.
        int randomIdx = UnityEngine.Random.Range(0, replacements.Length);
        string replaceString = replacements[randomIdx];

        IEnumerable<Regex> matches = profanities
            .Select(x => new Regex(string.Format(PATTERN_TEMPLATE, x), RegexOptions.IgnoreCase));

        // Aggregate runs each pattern over the output of the one before it, in list order; the
        // patterns are rebuilt on every call.
        return matches.Aggregate(textToCheck, (current, matcher) => matcher.Replace(current, replaceString));
    }

    // ============================================================================================
    internal static string ProfanityFilterCodename(string textToCheck)
    {
        IEnumerable<Regex> matches = profanities
            .Select(x => new Regex(string.Format(PATTERN_TEMPLATE, x), RegexOptions.IgnoreCase));

        return matches.Aggregate(textToCheck, (current, matcher) => matcher.Replace(current, CENSORED_TEXT_DASHES));
    }

    // ============================================================================================
    internal static string GetCommaSeparated(List<string> elems)
    {
        if (elems.Count == 0)
        {
            return string.Empty;
        }

        if (elems.Count == 1)
        {
            return elems[0];
        }

        if (elems.Count == 2)
        {
            return elems[0] + " and " + elems[1];
        }

        // Three or more items use commas with no comma before "and"; for example,
        // ["a","b","c","d"] gives "a, b, c and d".
        string output = elems[0];
        for (int x = 1; x < elems.Count - 1; x++)
        {
            output += ", " + elems[x];
        }

        output += " and " + elems[elems.Count - 1];

        return output;
    }


    private static string[] profanities =   new []{ "retard", "tard", "Cunt", "Coon", "Coonnass", "feminazi", "fag", "fagg", "fagged", "faggit", "faggot", "fagot", "fags", "nigga", "niggah", "niggas", "niggaz", "nigger", "niggers", "niggle", "niglet", "Nibba", "rape", "raped", "raper", "rapist" };
    private static string[] replacements =  new []{ "double rainbow", "gummy bear", "cuddly unicorn", "sunshine" };

    private static Random random = new Random();
}
