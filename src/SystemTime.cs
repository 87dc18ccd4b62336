public static class SystemTime {
	/// <summary>
	/// Returns a time value that's suitable for use in performance tracking. This value is not guaranteed
	/// to be correct: it may become wrong if, for example, the user modifies their system clock.
	/// </summary>
	public static double time {
		get {
			long ticks = System.DateTime.Now.Ticks;
			// Convert ticks to seconds, for our convenience
			double secs = ticks * 1e-7;
			return secs;
		}
	}
	/// <summary>
	/// Measured from when the type's static fields were initialized, not from process start.
	/// </summary>
	public static double timeSinceLaunch { get { return time - _timeAtLaunch; } }
	// Note that static variable initializers are executed before the static constructor. This ensures that
	// the variable will be set before any time measurement occurs.
	private static double _timeAtLaunch = time;
}
