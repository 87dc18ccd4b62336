/*
 * Keeps this GameObject alive across scene loads, from its Start onward.
 */
using UnityEngine;

public class PermanentGO : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
