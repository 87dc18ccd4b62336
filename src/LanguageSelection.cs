using UnityEngine;

/// <summary>
/// Attaching this script to a popup list will make it auto-populate with the known languages,
/// and provide callbacks to select individual languages.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	private UIPopupList mList;
	
	private void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// The list is filled in Awake, before the onChange handler is added in Start, so setting
		// the initial value does not re-assign the language.
		Refresh();
	}

	private void Start ()
	{
		EventDelegate.Add(mList.onChange, delegate () {
			Localization.language = UIPopupList.current.value;
		});
	}
	
	public void Refresh ()
	{
		// With no known languages, the list is left as it is.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}
	}
}
