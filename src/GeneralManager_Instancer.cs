/*
 * On Awake, loads and spawns the GeneralManager prefab when none exists yet.
 */
using UnityEngine;

public class GeneralManager_Instancer : MonoBehaviour
{
	private void Awake()
	{
		if (Object.FindObjectsOfType<GeneralManager>().Length == 0)
		{
			Object.Instantiate(Resources.Load("Prefabs/GeneralManager"));
		}
	}
}
