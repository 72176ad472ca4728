using System;

// Passed to each ISaveHandler when its save is written or read.
public class SaveDataEventArgs : EventArgs
{
	public SaveData SaveData;

	public SaveDataEventArgs(SaveData saveData)
	{
		SaveData = saveData;
	}
}
