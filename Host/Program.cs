// The start: does the engine's part of booting the game.
public static class Program
{
	public static int Main(string[] aArgs)
	{
		return 0;
	}
}
