/*
 * Pairs a mood name with its sprite. The copy constructor copies both fields and shares the
 * sprite, and Validate only requires that a sprite is set.
 */
using UnityEngine;


public class ModOutfitMood
{
    public string name;

    public Sprite sprite;


    public ModOutfitMood(string name, Sprite sprite)
    {
        this.name = name;
        this.sprite = sprite;
    }
    public ModOutfitMood(ModOutfitMood otherMood)
    {
        this.name = otherMood.name;
        this.sprite = otherMood.sprite;
    }

    internal bool Validate()
    {
        return sprite != null;
    }


}
