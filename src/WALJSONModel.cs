/*
 * Audio enums: whether a sub-item is a clip or an item, and which pick mode, with values 0 to 8.
 */
using NGameConstants;
using System;
using UnityEngine;

public enum AudioSubItemType
{
    Clip = 0,
    Item = 1,
}

public enum AudioPickSubItemMode
{
    Disabled = 0,
    Random = 1,
    RandomNotSameTwice = 2,
    Sequence = 3,
    SequenceWithRandomStart = 4,
    AllSimultaneously = 5,
    TwoSimultaneously = 6,
    StartLoopSequenceWithFirst = 7,
    RandomNotSameTwiceOddsEvens = 8,
}
