/*
 * Toggles a fixed set of colliders on or off together. Any UIButton on those same objects is moved
 * into the Normal or Disabled state to match. Both methods rely on Awake having built the button
 * list first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableDisableCollidersHelper : MonoBehaviour
{
	public Collider[] CollidersToManage;
	List<UIButton> mButtonsAttached;

	void Awake ()
	{
		// Only colliders whose GameObject also has a UIButton are cached, once, so later edits to
		// CollidersToManage do not reach this list.
		mButtonsAttached = new List<UIButton>();
		for(int cIndex=0;cIndex < CollidersToManage.Length;cIndex++)
		{
			UIButton cButton = CollidersToManage[cIndex].GetComponent<UIButton>();
			if(cButton != null)
			{
				mButtonsAttached.Add(cButton);
			}
		}
	}

	public void EnableColliders()
	{
		for(int cIndex=0;cIndex < CollidersToManage.Length;cIndex++)
		{
			CollidersToManage[cIndex].enabled = true;
		}
		for(int cIndex=0;cIndex < mButtonsAttached.Count;cIndex++)
		{
			mButtonsAttached[cIndex].SetState(UIButtonColor.State.Normal, true);
		}
	}

	public void DisableColliders()
	{
		for(int cIndex=0;cIndex < CollidersToManage.Length;cIndex++)
		{
			CollidersToManage[cIndex].enabled = false;
		}
		for(int cIndex=0;cIndex < mButtonsAttached.Count;cIndex++)
		{
			mButtonsAttached[cIndex].SetState(UIButtonColor.State.Disabled, true);
		}
	}
}
