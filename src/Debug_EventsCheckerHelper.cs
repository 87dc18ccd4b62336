/*
 * Debug actions that clear the developer console and the scene's Reporter, then run event checks
 * or a statistics report through the assigned EventManagerEditor_Helper.
 */
using UnityEngine;

public class Debug_EventsCheckerHelper : MonoBehaviour {

    public EventManager mEventManager;
    public EventManagerEditor_Helper mEventChecker;

    public void CheckStandardEvents() {
        ClearConsole();
        mEventChecker.Safe_CheckForErrorsStandardEvents(mEventManager, true);
    }

    public void CheckEvents() {
        ClearConsole();
        mEventChecker.Safe_CheckForErrorsEvents(mEventManager, "events", true);
    }

    public void GenerateEventsStatisticReport() {
        ClearConsole();
        // With at most one event loaded, a temporary helper runs Safe_CheckAndWriteEvents and is
        // destroyed at once; the report is skipped if the count is still one or fewer.
        if (mEventManager.Events.Length <= 1) {
            EventManagerEditor_Helper lEventManagerEditor_Helper = mEventManager.gameObject.AddComponent<EventManagerEditor_Helper>();
            lEventManagerEditor_Helper.Safe_CheckAndWriteEvents(mEventManager, "events", false, false);
            DestroyImmediate(lEventManagerEditor_Helper);
            if (mEventManager.Events.Length <= 1) {
                return;
            }
        }
        mEventChecker.GenerateEventsStatisticReport(mEventManager);
    }

    public void TestLog() {
        ClearConsole();
        Debug.Log("Hey there!");
    }

    public void ClearConsole() {
        Debug.ClearDeveloperConsole();
        // Needs a Reporter in the scene; without one FindObjectOfType returns null and clear
        // throws.
        FindObjectOfType<Reporter>().clear();
    }

}
