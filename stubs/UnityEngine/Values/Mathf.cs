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

		// Equal to within a millionth of the larger of the two.
		public static bool Approximately(float aA, float aB)
		{
			return Math.Abs(aA - aB) <= 1e-6f * Math.Max(Math.Abs(aA), Math.Abs(aB));
		}

		// Follows a critically damped spring (rate w = 2 / aSmoothTime) towards aTarget for this
		// frame's game time t: offset x0 and velocity v0 become (x0 + (v0 + w x0) t) e^(-w t) and
		// (v0 - w (v0 + w x0) t) e^(-w t). An offset that would change sign stops at aTarget.
		public static float SmoothDamp(float aCurrent, float aTarget, ref float aVelocity, float aSmoothTime)
		{
			double tT = Time.deltaTime;
			if (tT <= 0)
			{
				return aCurrent;
			}
			double tW = 2.0 / Math.Max(0.0001, aSmoothTime);
			double tX0 = aCurrent - aTarget;
			double tB = aVelocity + tW * tX0;
			double tE = Math.Exp(-tW * tT);
			double tX = (tX0 + tB * tT) * tE;
			aVelocity = (float)((aVelocity - tW * tB * tT) * tE);
			if (tX * tX0 < 0)
			{
				tX = 0;
				aVelocity = 0f;
			}
			return aTarget + (float)tX;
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
