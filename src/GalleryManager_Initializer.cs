/*
 * Runs gallery setup once on start, then forwards per-frame updates.
 */
using UnityEngine;

public class GalleryManager_Initializer : MonoBehaviour 
{	
	void Start()
	{
		GalleryManager.Instance.InitVars();
		GalleryManager.Instance.InitData();
	}

	void Update()
	{
		GalleryManager.Instance.UpdateGalleryManager();
	}
}
