using UnityEngine;

/// <summary>
/// One player's box in the stats HUD. Shown, it sits on the player container given by
/// SetStatsPlayerContainer; hidden, it waits just below it. Its TweenPosition slides it between
/// the two. A box forced shown ignores Hide until the next global turn resets it.
/// </summary>
public class StatBoxManager : MonoBehaviour
{
	public GameObject InteractiveLockedSprite;

	UIWidget mStatsPlayerContainer;
	bool mShown;
	bool mForceShown;

	public void SetStatsPlayerContainer(UIWidget aContainer)
	{
		mStatsPlayerContainer = aContainer;
	}

	/// <summary>
	/// Puts the box hidden at once, with no slide. Runs for every new global turn, which also ends
	/// ForceShowUntilNewGlobalTurn.
	/// </summary>
	public void ResetToHiddenPosition()
	{
		mShown = false;
		mForceShown = false;
		GetComponent<TweenPosition>().enabled = false;
		transform.localPosition = GetPosition(false);
	}

	/// <summary>
	/// Show and Hide may be asked every frame; only a change of state starts a slide.
	/// </summary>
	public void Show()
	{
		if (!mShown)
		{
			mShown = true;
			SlideTo(GetPosition(true));
		}
	}

	public void Hide()
	{
		if (mShown && !mForceShown)
		{
			mShown = false;
			SlideTo(GetPosition(false));
		}
	}

	public void ForceShowUntilNewGlobalTurn()
	{
		mForceShown = true;
		Show();
	}

	/// <summary>
	/// The slide has ended: the box settles where it belongs now, in case its container moved
	/// meanwhile.
	/// </summary>
	public void OnFinishTween()
	{
		transform.localPosition = GetPosition(mShown);
	}

	/// <summary>
	/// A box given no container (a colour not in this game) stays where it is.
	/// </summary>
	Vector3 GetPosition(bool aShown)
	{
		if (mStatsPlayerContainer == null)
		{
			return transform.localPosition;
		}
		Vector3 tPosition = mStatsPlayerContainer.transform.localPosition;
		return aShown ? tPosition : tPosition - Vector3.up * mStatsPlayerContainer.height * 1.1f;
	}

	void SlideTo(Vector3 aPosition)
	{
		TweenPosition tTween = GetComponent<TweenPosition>();
		tTween.from = transform.localPosition;
		tTween.to = aPosition;
		tTween.ResetAndPlayForward();
	}
}
