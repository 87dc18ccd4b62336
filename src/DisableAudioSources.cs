/*
 * Destroys this object on enable whenever more than one active AudioSource is found.
 */
using UnityEngine;

public class DisableAudioSources : MonoBehaviour {

	void OnEnable()
	{
		if (FindObjectsOfType<AudioSource> ().Length > 1)
			Destroy (gameObject);
	}
}
