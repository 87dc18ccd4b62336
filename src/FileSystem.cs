/*
 * Static helpers over System.IO and Unity loading for paths, files, folders, text, images and
 * audio. Many methods catch exceptions, log them through Unity's Debug and return a fallback
 * instead of throwing: the path built so far, false, an empty list or null. Callers therefore test
 * the result. CopyFolder, GetFileSize and the read inside LoadTexture do not catch, so their
 * errors reach the caller.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class FileSystem
{
	//--------------------------------------------------------------------------
	#region FILE-SYSTEM-METHODS

	internal static string CombinePaths(string first, params string[] others)
	{
		// Starts from first and joins each further segment in order. For example, ("a", "b", "c")
		// gives a/b/c with the platform separator. If a segment has invalid characters, the path
		// built so far is returned.
		string completePath = first;
		try
		{
			for (int i = 0; i < others.Length; i++)
				completePath = Path.Combine(completePath, others[i]);
		}
		catch (ArgumentException e)
		{
			Debug.LogError("ERROR: One of the element paths contains one or more invalid characters\n" + e.StackTrace);
		}

		return completePath;
	}

	internal static void CopyFile(string source, string target)
	{
		try
		{
			// The true argument overwrites an existing target file.
			File.Copy(source, target, true);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("ERROR: Could not copy provided file.\n{0}", e.Message);
		}
	}

	internal static void CopyFolder(string source, string target)
	{
		if (!Directory.Exists(target))
			Directory.CreateDirectory(target);

		DirectoryInfo dir = new DirectoryInfo(source);
		FileInfo[] files = dir.GetFiles();

		foreach (FileInfo fileInfo in files)
			fileInfo.CopyTo(Path.Combine(target, fileInfo.Name));

		DirectoryInfo[] dirs = dir.GetDirectories();

		foreach (DirectoryInfo direcInfo in dirs)
			CopyFolder(Path.Combine(source, direcInfo.Name), Path.Combine(target, direcInfo.Name));
	}

	internal static void CreateFolderIfMissing(string path)
	{
		try
		{
			// An existing folder is logged and left unchanged.
			if (Directory.Exists(path))
			{
				Debug.Log("Path already exists: " + path);
				return;
			}

			Debug.Log("Creating folder: " + path);

			DirectoryInfo di = Directory.CreateDirectory(path);
			Debug.LogFormat("The directory was created successfully at {0}.", di.CreationTime.ToShortDateString());
		}
		catch (Exception e)
		{
			Debug.LogFormat("The folder creation process failed: {0}", e.ToString());
		}
	}

	internal static void DeleteFile(string filePath, bool relativePath = true)
	{
		// A missing file returns quietly, with no log.
		if (!ExistsFile(filePath))
			return;

		try
		{
			File.Delete(filePath);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("ERROR: The file delete process failed {0}", e.Message);
		}
	}

	internal static void DeleteFolderAndContents(string path)
	{
		try
		{
			Debug.Log("Deleting folder and contents: " + path);

			// The true argument also removes all files and subfolders.
			Directory.Delete(path, true);
		}
		catch (Exception e)
		{
			Debug.LogErrorFormat("ERROR: The folder delete process failed: {0}", e.Message);
		}
	}

	internal static bool ExistsFile(string filePath)
	{
		try { return File.Exists(filePath); }
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}
		return false;
	}

	internal static List<string> GetFileNameList(string filePath, string fileType, SearchOption searchOption = SearchOption.TopDirectoryOnly)
	{
		var fileNames = new List<string>();

		try
		{
			// fileType is matched as a suffix, so ".json" becomes "*.json". Names are returned
			// without folder or extension.
			var files = Directory.GetFiles(filePath, "*" + fileType, searchOption);

			for (var i = 0; i < files.Length; i++)
			{
				var file = files[i];
				var fileName = Path.GetFileNameWithoutExtension(file);
				fileNames.Add(fileName);
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}

		return fileNames;
	}

	internal static string[] GetFilesOfType(string path, string filetype)
	{
		try
		{
			// Searches all subfolders. On error it returns null, not an empty array.
			return Directory.GetFiles(path, "*" + filetype, SearchOption.AllDirectories);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
			return null;
		}
	}

	internal static float GetFileSize(string filePath)
	{
		FileInfo fi = new FileInfo(filePath);
		// The length is in bytes. The Kb and Mb variants divide by 1024 once and twice, so
		// 2,097,152 bytes gives 2048 Kb and 2 Mb.
		float fileSize = fi.Length;

		return fileSize;
	}

	internal static float GetFileSizeInKb(string filePath)
	{
		return GetFileSize(filePath) / 1024f;
	}

	internal static float GetFileSizeInMb(string filePath)
	{
		return GetFileSize(filePath) / 1024f / 1024f;
	}

	internal static Sprite LoadSprite(string filePath, float pixelsPerUnit = 100f)
	{
		var texture = LoadTexture(filePath);

		if (texture == null)
			return null;

		// The sprite covers the whole texture, with its pivot at the bottom-left corner
		// (Vector2.zero).
		var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, pixelsPerUnit, 1, SpriteMeshType.Tight);
		return sprite;
	}

	internal static Texture2D LoadTexture(string filePath)
	{
		if (ExistsFile(filePath))
		{
			var fileData = File.ReadAllBytes(filePath);
			// LoadImage replaces the initial 2x2 size with the decoded image's size. It returns
			// false when the bytes are not a supported image, and the method then returns null.
			var tex2D = new Texture2D(2, 2);

			if (tex2D.LoadImage(fileData))
				return tex2D;
		}

		return null;
	}

	public static AudioClip LoadWav(string filePath)
	{
		//Load and LoadWav
		var url = "file://" + filePath;
		var loader = new WWW(url);
		// Blocks the calling thread until the request reports it is done.
		while (!loader.isDone) { }

		//Create And return Audio Clip of loaded wav file
		AudioClip loadedWav = loader.GetAudioClip(false, false, AudioType.WAV);
		return loadedWav;
	}

	internal static bool ReadTextFile(ref string outputData, string path)
	{
		bool isOperationSuccessful = false;
		// The output is cleared first, so a missing file leaves an empty string and returns false.
		outputData = string.Empty;

		try
		{
			if (ExistsFile(path))
			{
				outputData = File.ReadAllText(path);
				isOperationSuccessful = true;
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}

		return isOperationSuccessful;
	}

	internal static void RenameFile(string oldPath, string newPath)
	{
		if (!ExistsFile(oldPath))
			return;

		try
		{
			// File.Move renames the file, and can also move it if newPath names another folder.
			File.Move(oldPath, newPath);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}
	}

	internal static void RenameFolder(string oldPath, string newPath)
	{
		try
		{
			if (Directory.Exists(oldPath))
				Directory.Move(oldPath, newPath);
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}
	}

	internal static bool WriteTextFile(string contents, string path)
	{
		bool isOperationSuccessful = false;

		try
		{
			var dirName = Path.GetDirectoryName(path);
			// Creates any missing parent folders. File.CreateText then overwrites any existing
			// file at path.
			Directory.CreateDirectory(dirName);
			var writer = File.CreateText(path);
			writer.Write(contents);
			writer.Close();
			isOperationSuccessful = true;
		}
		catch (Exception e)
		{
			Debug.LogError(e.Message + "\nStack Trace: " + e.StackTrace);
		}

		return isOperationSuccessful;
	}

	#endregion
}
