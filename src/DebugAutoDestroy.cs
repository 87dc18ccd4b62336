/*
 * Schedules its GameObject's destruction Lifetime seconds after it is enabled.
 */
using UnityEngine;

public class DebugAutoDestroy : MonoBehaviour
{
    public float Lifetime;

    private void OnEnable() {
        Destroy(gameObject, Lifetime);
    }
}
