/*
 * Shows the week and time-of-day indicators for a turn index, with three turns per week. Turns
 * past the last one are clamped to the final turn.
 */
using UnityEngine;

public class GlobalTurnTimeHelper : MonoBehaviour
{
	public GameObject[] Weeks;
	public GameObject[] TimeOfDay;

	public void SetTurn(int aTurn)
	{
		if(aTurn >= GameManager.Instance.TurnsCount)
		{
			SetTurn(GameManager.Instance.TurnsCount - 1);
			return;
		}
		// For example, turn 7 gives week 3 and time slot 1.
		SetWeek(aTurn/3 + 1);
		SetTimeOfDay(aTurn%3);
	}

	void SetWeek(int aWeek)
	{
		for(int i=0;i < Weeks.Length;i++)
		{
			if(i == aWeek - 1)
			{
				Weeks[i].SetActive(true);
			}
			else
			{
				Weeks[i].SetActive(false);
			}
		}
	}

	public void SetTimeOfDay(int aTimeOfDay)
	{
		for(int i=0;i < TimeOfDay.Length;i++)
		{
			if(i == aTimeOfDay)
			{
				TimeOfDay[i].SetActive(true);
			}
			else
			{
				TimeOfDay[i].SetActive(false);
			}
		}
	}
}
