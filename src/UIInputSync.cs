using UnityEngine;
using System.Collections.Generic;

//UIInput doesn't work in online games, so we grab the input from the text on change and sync it through here
public class UIInputSync : MonoBehaviour
{
	/// <summary>
	/// Holds only enabled instances, so a sync message reaches only inputs that are active right
	/// now.
	/// </summary>
	private static List<UIInputSync> gActiveSyncs = new List<UIInputSync>();

	[SerializeField]
	private int[] mOnlineGuid;
	private UIInput mAttached;

	public static void SetTextFromSync(int[] guid, string to)
	{
		for(int i = 0; i < gActiveSyncs.Count; i++)
		{
			if(gActiveSyncs[i].IsGuid(guid))
			{
				gActiveSyncs[i].SetTextFromSync(to);
			}
		}
	}

	public void UIInputChanged()
	{
		if(mAttached != null)
		{
			// Sends through the local player, so every client holding the same id gets the text,
			// possibly including this one.
			GeneralManager.Instance.LocalOnlinePlayer.N_SetUIInputText(mOnlineGuid, mAttached.value);
		}
	}

	public void SetTextFromSync(string to)
	{
		//When setting it from sync like this, don't have change call back because we don't want the original person to echo back
		mAttached.Set(to, false);
	}

	private bool IsGuid(int[] guid)
	{
		if(guid == null || mOnlineGuid == null || guid.Length != mOnlineGuid.Length)
		{
			return false;
		}
		for(int i = 0; i < guid.Length; i++)
		{
			if(guid[i] != mOnlineGuid[i])
			{
				return false;
			}
		}
		return true;
	}

	private void OnValidate()
	{
		// Runs only while the id is still null or empty, so an id stays fixed once serialized; duplicated
		// objects keep the same id and will sync together.
		if(mOnlineGuid == null || mOnlineGuid.Length == 0)
		{
			//Generate a guid and store it in 4 ints so it can be serialized
			byte[] bytes = System.Guid.NewGuid().ToByteArray();
			// A Guid has 16 bytes, which gives 4 ints.
			int intGroups = bytes.Length / sizeof(int);
			mOnlineGuid = new int[intGroups];
			for(int i = 0; i < intGroups; i++)
			{
				mOnlineGuid[i] = System.BitConverter.ToInt32(bytes, i * sizeof(int));
			}
		}
	}

	private void OnEnable()
	{
		gActiveSyncs.Add(this);
		mAttached = GetComponent<UIInput>();
		if(GeneralManager.Instance != null && GeneralManager.Instance.IsInOnlineMode)
		{
			// In online mode the input starts disabled, and Update turns it back on once input is
			// not fully disabled.
			mAttached.enabled = false;
		}
	}

	private void OnDisable()
	{
		gActiveSyncs.Remove(this);
	}

	private void Update()
	{
		if(!mAttached.enabled)
		{
			bool enabled = !InputManager.Instance.IsFullyDisabled;
			mAttached.enabled = enabled;
		}
	}
}
