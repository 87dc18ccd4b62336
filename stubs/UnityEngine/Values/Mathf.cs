// Stand-in for Unity's Mathf and Random: float maths, and a seeded xorshift generator whose
// state can be saved and restored, so that the same seed gives the same numbers on every peer.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Min(float aA, float aB)	{ return aA < aB ? aA : aB; }
		public static int Min(int aA, int aB)		{ return aA < aB ? aA : aB; }
		public static float Max(float aA, float aB)	{ return aA > aB ? aA : aB; }
		public static int Max(int aA, int aB)		{ return aA > aB ? aA : aB; }
		public static float Abs(float aF)			{ return Math.Abs(aF); }
		public static float Floor(float aF)			{ return (float)Math.Floor(aF); }
		public static float Sin(float aF)			{ return (float)Math.Sin(aF); }

		public static bool Approximately(float aA, float aB)
		{
			return Math.Abs(aB - aA) < Math.Max(1e-6f * Math.Max(Math.Abs(aA), Math.Abs(aB)), 1.1e-44f);
		}

		// A critically damped spring that reaches aTarget in about aSmoothTime seconds of game time
		// and never overshoots it.
		public static float SmoothDamp(float aCurrent, float aTarget, ref float aVelocity, float aSmoothTime)
		{
			float tDelta = Time.deltaTime;
			if (tDelta <= 0f)
			{
				return aCurrent;
			}
			float tOmega = 2f / Math.Max(0.0001f, aSmoothTime);
			float tX = tOmega * tDelta;
			float tDecay = 1f / (1f + tX + 0.48f * tX * tX + 0.235f * tX * tX * tX);
			float tOffset = aCurrent - aTarget;
			float tTemp = (aVelocity + tOmega * tOffset) * tDelta;
			aVelocity = (aVelocity - tOmega * tTemp) * tDecay;
			float tResult = aTarget + (tOffset + tTemp) * tDecay;
			if ((aTarget - aCurrent > 0f) == (tResult > aTarget))
			{
				tResult = aTarget;
				aVelocity = 0f;
			}
			return tResult;
		}
	}

	public static class Random
	{
		[Serializable]
		public struct State
		{
			internal uint s0, s1, s2, s3;
		}

		private static State mState = Seeded(Environment.TickCount);

		public static State state
		{
			get { return mState; }
			set { mState = value; }
		}

		public static void InitState(int aSeed)
		{
			mState = Seeded(aSeed);
		}

		private static State Seeded(int aSeed)
		{
			State tState;
			tState.s0 = (uint)aSeed;
			tState.s1 = tState.s0 * 1812433253u + 1u;
			tState.s2 = tState.s1 * 1812433253u + 1u;
			tState.s3 = tState.s2 * 1812433253u + 1u;
			return tState;
		}

		private static uint Next()
		{
			uint tT = mState.s0 ^ (mState.s0 << 11);
			mState.s0 = mState.s1;
			mState.s1 = mState.s2;
			mState.s2 = mState.s3;
			mState.s3 = mState.s3 ^ (mState.s3 >> 19) ^ tT ^ (tT >> 8);
			return mState.s3;
		}

		// 0 to 1, both ends included.
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		// Both ends included.
		public static float Range(float aMin, float aMax)
		{
			return aMin + (aMax - aMin) * value;
		}

		// aMax excluded; with aMin greater than aMax the range runs down from aMin.
		public static int Range(int aMin, int aMax)
		{
			if (aMin == aMax)
			{
				return aMin;
			}
			uint tSpan = (uint)Math.Abs((long)aMax - aMin);
			int tStep = (int)(Next() % tSpan);
			return aMin < aMax ? aMin + tStep : aMin - tStep;
		}
	}
}
