/*
 * Maps each Inspector-assigned sprite's name to its array index, reached through a static Instance
 * set in Awake and cleared on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlternateOutfitsLoader : MonoBehaviour {

    public static AlternateOutfitsLoader Instance;
    public Sprite[] AlternateOutfitsSprites;

    public Dictionary<string, int> AlternateOutfitsDictionary;

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        AlternateOutfitsDictionary = new Dictionary<string, int >();
        for (int i = 0; i < AlternateOutfitsSprites.Length; i++) {
            // Add throws if two sprites share a name; the stored value is the sprite's index in
            // AlternateOutfitsSprites.
            AlternateOutfitsDictionary.Add(AlternateOutfitsSprites[i].name, i);
        }
    }

    private void OnDestroy() {
        Instance = null;
    }
}
