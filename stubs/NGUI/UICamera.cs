// Stand-in for the UI plug-in's UICamera: which object is hovered, selected and navigated from,
// the control scheme in use, and messages sent to an object's scripts by name.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Controller, Keyboard }

	public class MouseOrTouch
	{
		public GameObject	current;
	}

	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public bool								useMouse		= true;
	public bool								useTouch		= true;
	public bool								useKeyboard		= true;
	public bool								useController	= true;

	public static ControlScheme				currentScheme	= ControlScheme.Mouse;
	public static KeyCode					currentKey;
	public static MouseOrTouch				controller		= new MouseOrTouch();
	public static KeyCodeDelegate			onKey;
	public static GameObject				selectedObject;

	/// <summary>
	/// Where keyboard and pad navigation starts when nothing is hovered.
	/// </summary>
	public static GameObject				defaultNavigationObject;

	private static GameObject				mHovered;

	/// <summary>
	/// A change sends OnHover(false) to the object left and OnHover(true) to the new one.
	/// </summary>
	public static GameObject hoveredObject
	{
		get { return mHovered; }
		set
		{
			if (mHovered == value)
				return;
			Notify(mHovered, "OnHover", false);
			mHovered = value;
			Notify(mHovered, "OnHover", true);
		}
	}

	public static void SetHoveredObjectToNull()
	{
		hoveredObject = null;
	}

	/// <summary>
	/// Sends the message to the scripts of an active object; none need have the method.
	/// </summary>
	public static void Notify(GameObject aGo, string aFuncName, object aObj)
	{
		if (aGo != null && aGo.activeInHierarchy)
			aGo.SendMessage(aFuncName, aObj, SendMessageOptions.DontRequireReceiver);
	}
}
