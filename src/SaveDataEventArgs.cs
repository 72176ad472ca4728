/*
 * Carries a SaveData object as the payload of an event.
 */
using System;

public class SaveDataEventArgs : EventArgs
{
	public SaveData SaveData;

	public SaveDataEventArgs(SaveData saveData)
	{
		SaveData = saveData;
	}
}
