// Stands in for the phone's file service: local files are real; this device has no cloud storage.
using System;
using System.IO;
using UnityEngine;

public static class FileManager
{
	// No cloud storage service on this device.
	public static bool CloudStorageAvailable
	{
		get { return false; }
	}

	public static bool CheckCloudStorageAvailability()
	{
		Debug.Log("FileManager: cloud storage is not available on this device.");
		return CloudStorageAvailable;
	}

	// Nothing is ever found in the cloud here.
	public static void FindFilePathInCloud(string fileName, Action<FileData> onFound)
	{
		onFound(new FileData(false, fileName, null));
	}

	public static void LoadFile(string path, Action<FileData> onLoaded)
	{
		bool exists = !string.IsNullOrEmpty(path) && File.Exists(path);
		onLoaded(new FileData(exists, path, exists ? File.ReadAllBytes(path) : null));
	}

	public static void SaveFile(string path, byte[] data)
	{
		if(string.IsNullOrEmpty(path))
		{
			Debug.LogError("FileManager.SaveFile: no file path given.");
			return;
		}
		string folder = Path.GetDirectoryName(path);
		if(!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllBytes(path, data);
	}
}
