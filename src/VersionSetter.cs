/*
 * Hides the object carrying this component as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VersionSetter : MonoBehaviour {
    
	// Use this for initialization
	void Start ()
    {
        this.gameObject.SetActive(false);
    }
}
