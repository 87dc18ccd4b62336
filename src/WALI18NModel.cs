/*
 * Tags content by kind, with explicit values 0 to 3, and by source group.
 */
using NGameConstants;
using UnityEngine;

public enum ContentType
{
    Backgrounds = 0,
    Characters = 1,
    Items = 2,
    Sfxs = 3,
}

public enum ContentGroup
{
    Vanilla,
    DLC,
    Custom,
}
