/*
 * Declares a Unity component with no members, adding no runtime behaviour.
 */
using UnityEngine;

public class GOG_Achievements : MonoBehaviour
{

}
