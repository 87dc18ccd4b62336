// Stand-in for Unity's devices: Input, KeyCode, Screen, Resolution, Display, Cursor, SleepTimeout,
// RuntimePlatform, Event and GUI. No keyboard, pad or mouse is attached, so nothing is pressed
// unless a caller (a test) holds a key or sets an axis, and no pad is named unless it attaches one;
// the one display offers a fixed list of resolutions and keeps what was last asked of it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		A, D, S, W, Space, Tab, Return, Escape, KeypadEnter,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6,
		LeftControl, RightControl, LeftAlt, RightAlt, AltGr,
		LeftCommand, RightCommand, LeftApple = LeftCommand, RightApple = RightCommand,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton7, JoystickButton9,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button7,
		Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button7,
		Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button7,
		Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button7,
	}

	public static class Input
	{
		// Each key held or let go, with the frame from which it is so; each axis set, with its value;
		// each pad attached, by name.
		static readonly Dictionary<KeyCode, int>	sHeld		= new Dictionary<KeyCode, int>();
		static readonly Dictionary<KeyCode, int>	sReleased	= new Dictionary<KeyCode, int>();
		static readonly Dictionary<string, float>	sAxes		= new Dictionary<string, float>();
		static readonly List<string>				sJoysticks	= new List<string>();

		public static Vector3 mousePosition		{ get { return Vector3.zero; } }

		public static bool GetKey(KeyCode aKey)				{ return sHeld.ContainsKey(aKey); }
		public static bool GetKeyDown(KeyCode aKey)			{ return Since(sHeld, aKey); }
		public static bool GetKeyUp(KeyCode aKey)			{ return Since(sReleased, aKey); }
		public static bool GetMouseButton(int aButton)		{ return false; }
		public static bool GetMouseButtonDown(int aButton)	{ return false; }
		public static string[] GetJoystickNames()			{ return sJoysticks.ToArray(); }

		public static float GetAxis(string aAxisName)
		{
			float tValue;
			return sAxes.TryGetValue(aAxisName, out tValue) ? tValue : 0f;
		}

		/// <summary>
		/// Holds or lets go of a key from the next frame on: GetKeyDown or GetKeyUp answer true in
		/// that frame alone, GetKey while it is held.
		/// </summary>
		public static void SetKey(KeyCode aKey, bool aHeld)
		{
			if (aHeld == sHeld.ContainsKey(aKey))
				return;
			sHeld.Remove(aKey);
			sReleased.Remove(aKey);
			(aHeld ? sHeld : sReleased)[aKey] = Time.frameCount + 1;
		}

		public static void SetAxis(string aAxisName, float aValue)
		{
			sAxes[aAxisName] = aValue;
		}

		/// <summary>
		/// Attaches a pad of that name, or detaches it: its entry in GetJoystickNames turns empty.
		/// </summary>
		public static void SetJoystick(string aName, bool aAttached)
		{
			if (aAttached)
				sJoysticks.Add(aName);
			else if (sJoysticks.Contains(aName))
				sJoysticks[sJoysticks.IndexOf(aName)] = string.Empty;
		}

		static bool Since(Dictionary<KeyCode, int> aKeys, KeyCode aKey)
		{
			int tFrame;
			return aKeys.TryGetValue(aKey, out tFrame) && tFrame == Time.frameCount;
		}

		// Lets go of every key and axis and detaches every pad.
		internal static void Reset()
		{
			sHeld.Clear();
			sReleased.Clear();
			sAxes.Clear();
			sJoysticks.Clear();
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		private static readonly int[] mSizes = { 1024, 576, 1280, 720, 1280, 800, 1366, 768, 1680, 1050, 1920, 1080 };

		public static Resolution[] resolutions
		{
			get
			{
				Resolution[] tList = new Resolution[mSizes.Length / 2];
				for (int i = 0; i < tList.Length; i++)
				{
					tList[i].width = mSizes[2 * i];
					tList[i].height = mSizes[2 * i + 1];
				}
				return tList;
			}
		}

		public static int width			{ get; private set; } = 1920;
		public static int height		{ get; private set; } = 1080;
		public static bool fullScreen	{ get; set; } = true;
		public static int sleepTimeout	{ get; set; }

		public static void SetResolution(int aWidth, int aHeight, bool aFullScreen)
		{
			width = aWidth;
			height = aHeight;
			fullScreen = aFullScreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class Display
	{
		public static Display[] displays = { new Display() };
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public enum RuntimePlatform
	{
		OSXPlayer, IPhonePlayer, LinuxPlayer
	}

	public class Event
	{
		public static Event current { get; } = new Event();

		public Vector2 mousePosition { get { return Vector2.zero; } }
	}

	public static class GUI
	{
		// Nothing is drawn.
		public static void DrawTexture(Rect aPosition, Texture aImage) { }
	}
}
