/*
 * Small panel naming a character, outfit and mood; EventIllustrationPanel shows it when a mood has
 * no sprite. The name gets the bold tag prefix.
 */
using UnityEngine;

public class MissingOutfitData : MonoBehaviour
{
  public UILabel nameLabel;
  public UILabel outfitLabel;
  public UILabel moodLabel;

  internal void Show(string name, string outfit, string mood)
  {
    nameLabel.text = "[b]" + name;
    outfitLabel.text = outfit;
    moodLabel.text = mood;
    gameObject.SetActive(true);
  }

  internal void Hide()
  {
    gameObject.SetActive(false);
  }
}
