// Stand-in for the UI plug-in's UIRoot and UIPanel: the roots enabled now, and the panel's depth
// and size.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot>	list			= new List<UIRoot>();

	/// <summary>
	/// The height of the screen in UI units.
	/// </summary>
	public int					activeHeight	= 1080;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}

public class UIPanel : UIRect
{
	public int		depth;

	// The size the UI is designed for.
	public float	width	= 1920f;
	public float	height	= 1080f;
}
