// Stand-in for Unity's Time: every frame lasts 1/60 s of real time, scaled by timeScale for game
// time. The clock is the frame count, not the wall clock, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		internal const double	kFrame	= 1.0 / 60.0;
		internal static double	sTime;
		internal static double	sRealtime;
		static float			sDelta;
		public static float		timeScale	= 1f;

		public static int frameCount { get; private set; }
		public static float deltaTime { get { return sDelta; } }
		public static float time { get { return (float)sTime; } }
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }

		internal static void Advance()
		{
			frameCount++;
			sDelta		= (float)(kFrame * timeScale);
			sTime		+= kFrame * timeScale;
			sRealtime	+= kFrame;
		}

		internal static void Reset()
		{
			frameCount	= 0;
			sDelta		= 0f;
			sTime		= sRealtime = 0.0;
			timeScale	= 1f;
		}
	}
}
