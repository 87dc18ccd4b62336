/*
 * Loading stages: None is 0, and each later member counts up from 1.
 */
using UnityEngine;

public enum LoadingState
{
    None = 0,
    Retrieving,
    Loading,
    ResultOk,
    ResultFail,
}
