// Stand-in for the Steam client API's entry points and its callback delivery. A call that answers
// later queues its work; RunCallbacks (SteamManager runs it each frame) does the queued work in
// order and hands each result to the CallResult set on that call, or to every Callback of its type.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		// Key: the call's handle, or 0 for a callback sent to all listeners of its type.
		static List<KeyValuePair<ulong, Func<object>>> mQueue = new List<KeyValuePair<ulong, Func<object>>>();
		// Held weakly: as in the real client, a Callback or CallResult that nobody keeps hears nothing.
		static List<WeakReference> mListeners = new List<WeakReference>();
		static ulong mLastCall;

		// The client here is always running and signed in.
		public static bool IsSteamRunning() { return true; }
		public static bool Init() { return IsSteamRunning(); }
		public static void Shutdown() { mQueue.Clear(); }

		internal static SteamAPICall_t Post(Func<object> aWork)
		{
			SteamAPICall_t tCall = new SteamAPICall_t { m_SteamAPICall = ++mLastCall };
			mQueue.Add(new KeyValuePair<ulong, Func<object>>(tCall.m_SteamAPICall, aWork));
			return tCall;
		}

		internal static void Raise(object aCallback)
		{
			mQueue.Add(new KeyValuePair<ulong, Func<object>>(0, () => aCallback));
		}

		internal static void Listen(object aListener)
		{
			mListeners.Add(new WeakReference(aListener));
		}

		// What the queued work raises in turn is delivered on the next run.
		public static void RunCallbacks()
		{
			List<KeyValuePair<ulong, Func<object>>> tQueue = mQueue;
			mQueue = new List<KeyValuePair<ulong, Func<object>>>();
			mListeners.RemoveAll(x => !x.IsAlive);
			foreach (KeyValuePair<ulong, Func<object>> tEntry in tQueue)
			{
				object tResult = tEntry.Value();
				if (tResult == null)
					continue;
				foreach (WeakReference tRef in mListeners.ToArray())
				{
					IListener tListener = tRef.Target as IListener;
					if (tListener != null)
						tListener.Deliver(tEntry.Key, tResult);
				}
			}
		}
	}

	interface IListener
	{
		void Deliver(ulong aCall, object aResult);
	}

	public sealed class Callback<T> : IListener
	{
		Action<T> mFunc;

		public static Callback<T> Create(Action<T> aFunc)
		{
			Callback<T> tCallback = new Callback<T> { mFunc = aFunc };
			SteamAPI.Listen(tCallback);
			return tCallback;
		}

		void IListener.Deliver(ulong aCall, object aResult)
		{
			if (aCall == 0 && aResult is T)
				mFunc((T)aResult);
		}
	}

	public sealed class CallResult<T> : IListener
	{
		Action<T, bool> mFunc;
		ulong mCall;

		public static CallResult<T> Create(Action<T, bool> aFunc)
		{
			CallResult<T> tResult = new CallResult<T> { mFunc = aFunc };
			SteamAPI.Listen(tResult);
			return tResult;
		}

		// Waits for one call at a time: a new Set drops the call waited on before.
		public void Set(SteamAPICall_t aCall)
		{
			mCall = aCall.m_SteamAPICall;
		}

		void IListener.Deliver(ulong aCall, object aResult)
		{
			if (aCall == 0 || aCall != mCall || !(aResult is T))
				return;
			mCall = 0;
			mFunc((T)aResult, false);
		}
	}
}
