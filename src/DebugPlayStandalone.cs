/*
 * Unity component that only holds two public GameObject arrays and defines no behavior.
 */
using UnityEngine;

public class DebugPlayStandalone : MonoBehaviour {
    public GameObject[] DeactivateObjects;

    public GameObject[] ActivateObjects;
}
