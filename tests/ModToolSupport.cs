using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// Shared by the mod tool tests: the scene objects its handlers touch, and the files a modder picks.
public static class ModToolSupport
{
	// The managers the handlers reach (asleep: none asks for its scene), the popup, and no mod open.
	public static void Managers()
	{
		GameObject tHolder		= new GameObject("Managers");
		tHolder.SetActive(false);
		GeneralManager.Instance	= tHolder.AddComponent<GeneralManager>();
		InputManager.Instance	= tHolder.AddComponent<InputManager>();
		SteamWrapper.Instance	= tHolder.AddComponent<SteamWrapper>();
		GameObject tPopup		= new GameObject("Popup");
		tPopup.SetActive(false);
		TestSupport.Link(tPopup.AddComponent<PopupOk>(), "screenReference", "boxReference", "popupTween", "popupSprite", "popupButtons", "popupPanel", "buttonLabel", "messageLabel");
		tPopup.SetActive(true);
		ModController.instance.Unload();
	}

	// The text of the message popup, or null while it is hidden.
	public static string Popup()
	{
		return PopupOk.Instance.gameObject.activeSelf ? PopupOk.Instance.messageLabel.text : null;
	}

	// The creator scene: the workshop, the data manager (no built-in content) and the creator,
	// awake; with a new mod open unless aModName is null.
	public static ModToolCreator Creator(string aModName)
	{
		new GameObject("Workshop").AddComponent<WorkshopManager>();
		GameObject tData						= new GameObject("Data");
		tData.SetActive(false);
		ModDataManager tManager					= tData.AddComponent<ModDataManager>();
		tManager.gameCharacterProfiles			= new List<CharacterProfile>();
		tManager.gameBackgroundProfiles			= new List<BackgroundProfile>();
		tManager.autoBackgroundProfile			= new BackgroundProfile();
		tManager.defaultPreviewFile				= new Texture2D(16, 16);
		tData.SetActive(true);
		ModToolCreator tCreator					= new GameObject("Creator").AddComponent<ModToolCreator>();
		tCreator.dataManager					= tManager;
		if (aModName != null)
		{
			tCreator.LoadMod(tCreator.CreateMod(aModName));
		}
		return tCreator;
	}

	// The on-screen keyboard that names things; Type clears its field with the delete key, clicks
	// the name's keys and submits it.
	public static ModVirtualKeyboard Keyboard()
	{
		GameObject tGo = new GameObject("Keyboard");
		tGo.SetActive(false);
		ModVirtualKeyboard tKeyboard = tGo.AddComponent<ModVirtualKeyboard>();
		TestSupport.Link(tKeyboard, "input", "toolTipLabel", "keyLabels");
		return tKeyboard;
	}

	public static void Type(ModVirtualKeyboard aKeyboard, string aText)
	{
		for (int i = aKeyboard.input.value.Length; i > 0; i--)
		{
			aKeyboard.OnClickBackspace();
			EngineLoop.RunFrame();
		}
		TestSupport.Type(aText, aKeyboard.OnClickCharacter);
		aKeyboard.OnSubmitInput();
	}

	static string File(string aName, byte[] aBytes)
	{
		string tPath = Path.Combine(Application.persistentDataPath, "picked", aName);
		Directory.CreateDirectory(Path.GetDirectoryName(tPath));
		System.IO.File.WriteAllBytes(tPath, aBytes);
		return tPath;
	}

	public static string Png(string aName, int aWidth, int aHeight)
	{
		return File(aName, new Texture2D(aWidth, aHeight).EncodeToPNG());
	}

	// 8-bit mono PCM at 8000 Hz: aSeconds of silence.
	public static string Wav(string aName, float aSeconds)
	{
		int tData = (int)(aSeconds * 8000);
		MemoryStream tFile = new MemoryStream();
		BinaryWriter tOut = new BinaryWriter(tFile);
		tOut.Write(Encoding.ASCII.GetBytes("RIFF"));
		tOut.Write(36 + tData);
		tOut.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
		tOut.Write(16);
		tOut.Write((short)1);
		tOut.Write((short)1);
		tOut.Write(8000);
		tOut.Write(8000);
		tOut.Write((short)1);
		tOut.Write((short)8);
		tOut.Write(Encoding.ASCII.GetBytes("data"));
		tOut.Write(tData);
		tOut.Write(new byte[tData]);
		return File(aName, tFile.ToArray());
	}

	// Runs frames until the engine's clock has moved aSeconds on.
	public static void Wait(float aSeconds)
	{
		for (float tEnd = Time.time + aSeconds; Time.time < tEnd; )
		{
			EngineLoop.RunFrame();
		}
	}
}
