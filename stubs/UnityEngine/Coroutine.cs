// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (game time),
// WaitForEndOfFrame, WaitUntil, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine>	sAll	= new List<Coroutine>();
		readonly Stack<IEnumerator>					mStack	= new Stack<IEnumerator>();
		internal readonly MonoBehaviour				mOwner;
		internal readonly IEnumerator				mRoot;
		internal readonly string					mName;
		internal bool								mDone;
		object										mWait;
		int											mFrame;
		double										mUntil;

		// Runs at once up to the first yield, as the engine does.
		internal Coroutine(MonoBehaviour aOwner, IEnumerator aRoutine, string aName)
		{
			mOwner	= aOwner;
			mRoot	= aRoutine;
			mName	= aName;
			mStack.Push(aRoutine);
			sAll.Add(this);
			Advance();
		}

		// A yielded IEnumerator (WaitUntil among them) runs nested in place, ahead of its caller.
		void Advance()
		{
			while (!mDone)
			{
				IEnumerator tTop = mStack.Peek();
				bool tMore;
				try
				{
					tMore = tTop.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.Report(e);
					mStack.Clear();
					tMore = false;
				}
				if (mDone)
				{
					return;
				}
				if (!tMore)
				{
					if (mStack.Count > 0)
					{
						mStack.Pop();
					}
					mDone = mStack.Count == 0;
					continue;
				}
				mWait	= tTop.Current;
				mFrame	= Time.frameCount;
				if (mWait is IEnumerator tNested)
				{
					mStack.Push(tNested);
					mWait = null;
					if (tNested is CustomYieldInstruction)
					{
						return;
					}
					continue;
				}
				if (mWait is WaitForSeconds tWait)
				{
					mUntil = Time.sTime + tWait.mSeconds;
				}
				return;
			}
		}

		bool Ready(bool aEndOfFrame)
		{
			if (mWait is WaitForEndOfFrame)
			{
				return aEndOfFrame;
			}
			if (aEndOfFrame || Time.frameCount <= mFrame)
			{
				return false;
			}
			if (mWait is WaitForSeconds)
			{
				return Time.sTime >= mUntil - 1e-6;
			}
			if (mWait is Coroutine tOther)
			{
				return tOther.mDone;
			}
			return !(mWait is AsyncOperation tOperation) || tOperation.isDone;
		}

		// Resumes every coroutine whose wait is over: after Update, or at the end of the frame.
		internal static void Step(bool aEndOfFrame)
		{
			foreach (Coroutine tC in sAll.ToArray())
			{
				if (!tC.mDone && tC.Ready(aEndOfFrame))
				{
					tC.Advance();
				}
			}
			sAll.RemoveAll(c => c.mDone);
		}
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float aSeconds) { mSeconds = aSeconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Checked once a frame; the coroutine goes on when keepWaiting turns false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> mPredicate;
		public WaitUntil(Func<bool> aPredicate) { mPredicate = aPredicate; }
		public override bool keepWaiting { get { return !mPredicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string		mScene;
		public float		progress				{ get; internal set; }
		public bool			isDone					{ get; internal set; }
		public bool			allowSceneActivation	= true;
	}
}
