/*
 * Exposes activating and deactivating its own GameObject as public methods.
 */
using UnityEngine;

public class HelperEnableDisableGO : MonoBehaviour
{
	public void EnableGO()
	{
		gameObject.SetActive(true);
	}

	public void DisableGO()
	{
		gameObject.SetActive(false);
	}
}
