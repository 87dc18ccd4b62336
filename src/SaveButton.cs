/*
 * Enables the save button each frame only while events are dirty.
 */
using UnityEngine;

public class SaveButton : MonoBehaviour
{
    public UIButton button;

    private void Update()
    {
        button.isEnabled = ModController.instance.dirtyEvents;
    }
}
