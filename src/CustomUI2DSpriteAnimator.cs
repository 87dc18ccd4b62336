/*
 * Plays frame-by-frame sprite animations on a UI2DSprite, chosen by name from Animations and
 * advanced by scaled or unscaled time. When a non-looping animation reaches its last frame, Update
 * stops it and runs the onFinishAnimation delegates once. They run either at once or after the
 * delay given to RegisterDelegatesForCurrentAnimationEnd, with the static current pointing at this
 * animator while they execute.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomUI2DSpriteAnimator : MonoBehaviour {

	#region EDITION PARAMETERS
	
	public bool IgnoreTimeScale = false;

	public UI2DSprite ThisSpriteRenderer;
	public CSpriteAnimation[] Animations;

	#endregion

	#region PRIVATE
	
	public CSpriteAnimation CurrentAnimation { get; private set; }
	bool mCurrentLooping;
	
	public bool IsPlaying { get; private set; }
	int mCurrentFrame;
	float mAnimStep;
	float mAnimTimer;
	bool mIsPaused = false;
	float mTimeStore;

	#endregion

	#region UNITY

	void Start()
	{
		if (!ThisSpriteRenderer)
		{
			ThisSpriteRenderer = GetComponent<UI2DSprite>();
		}
		onFinishAnimation = new List<EventDelegate>();
	}

	public void RegisterDelegatesForCurrentAnimationEnd (List<EventDelegate> aDelegates, float aExecutionDelay)
	{
		onFinishAnimation.AddRange(aDelegates);
		// Delegates are appended, but the delay replaces any earlier one.
		mDelegatesExecutionDelay = aExecutionDelay;
	}
	
	void OnDisable()
	{
		// Clearing CurrentAnimation lets Play restart the same animation after the object is
		// re-enabled.
		IsPlaying = false;
		CurrentAnimation = null;
	}
	
	public void Play(string aAnimName, bool aRandomFrame = false)
	{
		Play(GetAnimation(aAnimName), aRandomFrame);
	}
	
	public void Play(CSpriteAnimation aAnim, bool aRandomFrame = false)
	{
		if (aAnim == null)
		{
			Debug.LogWarning("Animation null");
			return;
		}

		// Playing the animation that is already running does nothing, so it does not jump back to
		// its first frame.
		if (aAnim != CurrentAnimation)
		{
			CurrentAnimation = aAnim;
			IsPlaying = true;
			
			mCurrentFrame = aRandomFrame ? Random.Range(0, aAnim.Frames.Length) : 0;
			mCurrentLooping = aAnim.IsLoop;
			// A Framerate of 12 gives a step of about 0.083 s per frame.
			mAnimStep = 1f/aAnim.Framerate;
			mAnimTimer = 0;
			// Starting point for unscaled timing, so time before Play is not counted.
			mTimeStore = Time.realtimeSinceStartup;
			mIsPaused = false;
			
			ThisSpriteRenderer.sprite2D = aAnim.Frames[mCurrentFrame];
		}
	}
	
	void Update()
	{

		if (IsPlaying && !mIsPaused)
		{
	        if (mCurrentLooping || mCurrentFrame < CurrentAnimation.Frames.Length - 1)
			{
				
				//Advance frame if needed
					
				if (!IgnoreTimeScale)
				{
					
					mAnimTimer += Time.deltaTime;
					
				}
				else
				{
					
					mAnimTimer += Time.realtimeSinceStartup - mTimeStore;
					mTimeStore = Time.realtimeSinceStartup;
					
				}
				
	            if (mAnimTimer >= mAnimStep)
	            {
	                // Subtracting the step keeps the remainder, so timing does not drift; at most
	                // one frame advances per Update.
	                mAnimTimer -= mAnimStep;
	                NextFrame(CurrentAnimation);
	    
	                ThisSpriteRenderer.sprite2D = CurrentAnimation.Frames[mCurrentFrame];

				}
			}
			else
			{
					// Reached once a non-looping animation shows its last frame, so playback ends
					// on the Update after that frame appears.
					IsPlaying = false;
					CurrentAnimation = null;

				if (onFinishAnimation.Count > 0)
				{
					if (mDelegatesExecutionDelay <= 0)
					{
						// current acts as a guard: these delegates are skipped while another
						// animator's delegates are running.
						if (current == null)
						{

							current = this;
							EventDelegate.Execute(onFinishAnimation);
							current = null;


							//Old Callbacks are one-shot. Clear them after execution
							onFinishAnimation.Clear();
						}
					}
					else
					{
						StartCoroutine(CoExecuteDelegates());
					}
				}
			}
		}

	}

	#endregion
	
	#region METHODS


	void NextFrame(CSpriteAnimation aAnimationToAdvance)
	{
		mCurrentFrame++;
		if (mCurrentFrame >= aAnimationToAdvance.Frames.Length)
		{
			if (mCurrentLooping)
			{
				mCurrentFrame = 0;
			}
			else
			{
				// Non-looping animations hold on their last frame.
				mCurrentFrame = aAnimationToAdvance.Frames.Length - 1;
			}    
		}
	}

	System.Collections.IEnumerator CoExecuteDelegates()
	{
		yield return new WaitForSeconds(mDelegatesExecutionDelay);

		if (current == null)
		{
			current = this;
			EventDelegate.Execute(onFinishAnimation);
			current = null;
			
			
			//Old Callbacks are one-shot. Clear them after execution
			onFinishAnimation.Clear();
		}
		
	}
	
	public bool IsPlayingAnimation(string aAnimationName)
	{
		return (CurrentAnimation != null && CurrentAnimation.AnimationName == aAnimationName);
	}

	public void PauseAnimation()
	{
		mIsPaused = true;
	}

	public void UnpauseAnimation()
	{
		mIsPaused = false;
	}

	public CSpriteAnimation GetAnimation(string aAnimName)
	{
		// Returns the first animation whose name matches, or null, which Play reports with a
		// warning.
		for (int i = 0; i < Animations.Length; ++i)
		{
			if (Animations[i].AnimationName == aAnimName)
			{
				return Animations[i];
			}
		}
		
		return null;
	}
	
	#endregion

	//EVENTS
	public static CustomUI2DSpriteAnimator current;

	[HideInInspector]
	public List<EventDelegate> onFinishAnimation;

	private float mDelegatesExecutionDelay;

	#region INNER CLASSES
	
	[System.Serializable]
	public class CSpriteAnimation
	{
		public string AnimationName;
		public int Framerate;
		public Sprite[] Frames;
		public bool IsLoop;
	}

	#endregion
}
