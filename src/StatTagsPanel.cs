/*
 * Builds a stat modifier tag such as "+3 SMARTS" from a chosen stat and a value limited to -10..-1
 * or 1..10. Next and Prev step over zero, and ReloadUI disables each button at its limit.
 */
using UnityEngine;

public class StatTagsPanel : MonoBehaviour
{
	public UILabel valueLabel;

	public UIButton nextButton;
	public UIButton prevButton;
	public UIButton statButton;

	public ModDataManager modDataManager;

	NGameConstants.EStat stat;
	private int currentValue = 1;

	public void OnClickNext()
	{
		++currentValue;

		// Stepping up from -1 skips 0 and goes to 1.
		if (currentValue == 0)
			currentValue = 1;
		else if (currentValue > 10)
			currentValue = 10;

		ReloadUI();
	}

	public void OnClickPrev()
	{
		--currentValue;

		// Stepping down from 1 skips 0 and goes to -1.
		if (currentValue == 0)
			currentValue = -1;
		else if (currentValue < -10)
			currentValue = -10;

		ReloadUI();
	}

	public void OnValueChangeStatOption(UIPopupList statPopup)
	{
		int index = statPopup.items.IndexOf(statPopup.value);
		stat = (NGameConstants.EStat) index;
		statButton.normalSprite2D = modDataManager.statSprites[index];
	}

	internal void Show()
	{
		currentValue = 1;
		stat = NGameConstants.EStat.Smarts;
		statButton.normalSprite2D = modDataManager.statSprites[0];
		ReloadUI();
	}

	internal string GetTag()
	{
		if (currentValue > 0)
			return "+" + currentValue + " " + stat.ToString().ToUpper();
		else
			return currentValue.ToString() + " " + stat.ToString().ToUpper();
	}

	private void ReloadUI()
	{
		nextButton.isEnabled = !(currentValue >= 10);
		prevButton.isEnabled = !(currentValue <= -10);

		if (currentValue > 0)
		{
			valueLabel.text = "[c][22dd22]+" + currentValue + "[-][/c]";
		}
		else
		{
			valueLabel.text = "[c][CD3B5C]-" + (-currentValue) + "[-][/c]";
		}
	}
}
