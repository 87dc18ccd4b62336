/*
 * Declares an empty Unity component that a GameObject may carry only once.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class GOGGalaxyCustomManager : MonoBehaviour
{
}
