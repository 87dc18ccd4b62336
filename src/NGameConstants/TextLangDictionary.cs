/*
 * Maps each ELanguage value to one string, via a serializable concrete dictionary subclass.
 */
using UnityEngine;
using System;

namespace NGameConstants
{
    [Serializable]
    public class TextLangDictionary : SerializableDictionary<ELanguage, string>
    {
    }
}
