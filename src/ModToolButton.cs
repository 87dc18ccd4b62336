/*
 * Fades out over two seconds, then loads the ModTool_MainMenu scene.
 */
using UnityEngine;

public class ModToolButton : MonoBehaviour {
	public void OnClickGoToModTool() {
		FaderManager.Instance.FadeOutAndLoadScene(2f, "ModTool_MainMenu", false, false);
	}
}
