// Stand-in for the UI plug-in's tweens (UITweener and TweenPosition, TweenRotation, TweenScale,
// TweenColor, TweenAlpha, TweenWidth, TweenHeight): after delay, each frame moves tweenFactor
// over duration, applies the value from "from" to "to", then runs onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float				delay;
	public float				duration		= 1f;
	public bool					ignoreTimeScale	= true;
	public List<EventDelegate>	onFinished		= new List<EventDelegate>();

	/// <summary>
	/// 0 at "from", 1 at "to".
	/// </summary>
	public float				tweenFactor;

	private float				mDirection		= 1f;
	private bool				mStarted;
	private float				mWait;
	private float				mLastRealTime;

	protected void OnEnable()
	{
		mLastRealTime = Time.realtimeSinceStartup;
	}

	protected void Update()
	{
		float tNow		= Time.realtimeSinceStartup;
		float tDelta	= ignoreTimeScale ? tNow - mLastRealTime : Time.deltaTime;
		mLastRealTime	= tNow;
		if (!mStarted)
		{
			mStarted	= true;
			mWait		= delay;
		}
		if (mWait > 0f)
		{
			mWait -= tDelta;
			if (mWait > 0f)
				return;
			tDelta = -mWait;
		}
		tweenFactor += duration > 0f ? mDirection * tDelta / duration : mDirection;
		if (mDirection > 0f ? tweenFactor < 1f : tweenFactor > 0f)
		{
			Sample(tweenFactor, false);
			return;
		}
		tweenFactor = mDirection > 0f ? 1f : 0f;
		Sample(tweenFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	/// <summary>
	/// Applies the value at aFactor (0 = from, 1 = to) without moving tweenFactor.
	/// </summary>
	public void Sample(float aFactor, bool aIsFinished)
	{
		OnUpdate(aFactor, aIsFinished);
	}

	/// <summary>
	/// Each kind of tween applies its own value here.
	/// </summary>
	protected abstract void OnUpdate(float aFactor, bool aIsFinished);

	public void SetOnFinished(EventDelegate.Callback aCallback)
	{
		onFinished.Clear();
		EventDelegate.Add(onFinished, aCallback);
	}

	public void PlayForward()
	{
		mDirection	= 1f;
		enabled		= true;
	}

	public void PlayReverse()
	{
		mDirection	= -1f;
		enabled		= true;
	}

	/// <summary>
	/// Goes back to the start of the current direction and waits the delay again when next played.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted	= false;
		tweenFactor	= mDirection > 0f ? 0f : 1f;
		Sample(tweenFactor, false);
	}

	public void ResetAndPlayForward()
	{
		mDirection = 1f;
		ResetToBeginning();
		PlayForward();
	}

	public void ResetAndPlayReverse()
	{
		mDirection = -1f;
		ResetToBeginning();
		PlayReverse();
	}
}

public class TweenPosition : UITweener
{
	public Vector3	from;
	public Vector3	to;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		transform.localPosition = from * (1f - aFactor) + to * aFactor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3	from;
	public Vector3	to;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		Vector3 tAngles = from * (1f - aFactor) + to * aFactor;
		transform.rotation = Quaternion.Euler(tAngles.x, tAngles.y, tAngles.z);
	}
}

public class TweenScale : UITweener
{
	public Vector3	from	= Vector3.one;
	public Vector3	to		= Vector3.one;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		transform.localScale = from * (1f - aFactor) + to * aFactor;
	}
}

public class TweenColor : UITweener
{
	public Color	from	= Color.white;
	public Color	to		= Color.white;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		UIWidget tWidget = GetComponent<UIWidget>();
		if (tWidget != null)
			tWidget.color = new Color(from.r + (to.r - from.r) * aFactor, from.g + (to.g - from.g) * aFactor, from.b + (to.b - from.b) * aFactor, from.a + (to.a - from.a) * aFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float	from	= 1f;
	public float	to		= 1f;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		UIWidget tWidget = GetComponent<UIWidget>();
		if (tWidget != null)
			tWidget.alpha = from + (to - from) * aFactor;
	}
}

public class TweenWidth : UITweener
{
	public int	from	= 100;
	public int	to		= 100;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		GetComponent<UIWidget>().width = (int)System.Math.Round(from + (to - from) * aFactor);
	}
}

public class TweenHeight : UITweener
{
	public int	from	= 100;
	public int	to		= 100;

	protected override void OnUpdate(float aFactor, bool aIsFinished)
	{
		GetComponent<UIWidget>().height = (int)System.Math.Round(from + (to - from) * aFactor);
	}
}
