/*
 * Builds and parses a save file from the registered save handlers. SaveGame writes a tag, a CRC32
 * of the payload, and then the payload: version, device entries, and one length-prefixed block for
 * each handler. LoadGame checks the tag and CRC, reads the header, and gives each block to the
 * handler whose Identifier matches. The writer and reader fields exist only while a handler's Save
 * or Load call runs. This means WriteData and ReadData_* work only inside those calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Checksum;
using UnityEngine;

public class SaveData
{
	public static readonly float kCurrentVersion = 2.15f;
	public static readonly float kAutoSaveInterval = 300.0f;
	private static readonly string kFileTag = "BLOODOUT";

	public string Name;
	public bool Busy = false;
	public SaveResult Result = SaveResult.None;
	public float VersionNumber = kCurrentVersion;
	public DeviceData DeviceData = new DeviceData();
	public Action<SaveData> OnSaveComplete;
	public float NextAutoSaveTime;

	private SaveTarget targets;
	private Dictionary<SaveTarget, object> saveRecords = new Dictionary<SaveTarget, object>();
	private List<ISaveHandler> handlers = new List<ISaveHandler>();
	private BinaryWriter writer;
	private BinaryReader reader;

	public SaveData(SaveTarget targets)
	{
		this.targets = targets;
	}

	public static bool ShouldUseTarget(SaveTarget targets, SaveTarget target)
	{
		// Every bit of target must be set. For example, targets A|B with target A|C gives false.
		return (targets & target) == target;
	}

	public bool ShouldUseTarget(SaveTarget target)
	{
		return ShouldUseTarget(targets, target);
	}

	public void SetSaveRecord(SaveTarget target, object record)
	{
		saveRecords[target] = record;
	}

	public bool HasSaveRecord(SaveTarget target)
	{
		return saveRecords.ContainsKey(target);
	}

	public T GetSaveRecord<T>(SaveTarget target)
	{
		object record;
		// A missing record gives the default value. A stored record of another type throws on the
		// cast.
		return saveRecords.TryGetValue(target, out record) ? (T)record : default(T);
	}

	public void AddSaveHandler(ISaveHandler handler)
	{
		// Duplicate handlers are ignored, so each handler writes at most one block.
		if(!handlers.Contains(handler))
		{
			handlers.Add(handler);
		}
	}

	public void RemoveSaveHandler(ISaveHandler handler)
	{
		handlers.Remove(handler);
	}

	public void ScheduleNextAutoSave(bool immediately)
	{
		NextAutoSaveTime = immediately ? Time.realtimeSinceStartup : Time.realtimeSinceStartup + kAutoSaveInterval;
	}

	public void WriteData(bool value) { writer.Write(value); }
	public void WriteData(int value) { writer.Write(value); }
	public void WriteData(float value) { writer.Write(value); }

	public bool ReadData_Bool() { return reader.ReadBoolean(); }
	public int ReadData_Int() { return reader.ReadInt32(); }
	public float ReadData_Float() { return reader.ReadSingle(); }

	public byte[] SaveGame()
	{
		Result = SaveResult.InProgress;
		try
		{
			DeviceDataEntry entry = new DeviceDataEntry();
			entry.ID = ApplicationUtilities.UserID;
			entry.DeviceName = Environment.MachineName;
			entry.SaveTime = DateTime.UtcNow;
			// The current device's entry replaces any earlier one that has the same user ID.
			DeviceData[entry.ID] = entry;
			VersionNumber = kCurrentVersion;

			MemoryStream body = new MemoryStream();
			BinaryWriter bodyWriter = new BinaryWriter(body);
			bodyWriter.Write(VersionNumber);
			bodyWriter.Write(DeviceData.Count);
			foreach(DeviceDataEntry device in DeviceData.Values)
			{
				bodyWriter.Write(device.ID);
				bodyWriter.Write(device.DeviceName);
				bodyWriter.Write(device.SaveTime.ToBinary());
			}
			bodyWriter.Write(handlers.Count);
			foreach(ISaveHandler handler in handlers)
			{
				MemoryStream block = new MemoryStream();
				// Each handler gets a fresh stream, so its block length is exactly what it wrote.
				writer = new BinaryWriter(block);
				handler.Save(new SaveDataEventArgs(this));
				// Flushing before reading the stream's length makes sure none of the handler's
				// bytes are missed.
				writer.Flush();
				bodyWriter.Write(handler.Identifier);
				bodyWriter.Write((int)block.Length);
				bodyWriter.Write(block.ToArray());
			}
			bodyWriter.Flush();

			byte[] payload = body.ToArray();
			Crc32 crc = new Crc32();
			crc.Update(payload);
			MemoryStream file = new MemoryStream();
			BinaryWriter fileWriter = new BinaryWriter(file);
			fileWriter.Write(kFileTag);
			// The CRC covers only the payload, not the tag.
			fileWriter.Write((uint)crc.Value);
			fileWriter.Write(payload);
			fileWriter.Flush();

			Result = SaveResult.Success;
			return file.ToArray();
		}
		catch(Exception e)
		{
			Debug.LogError("SaveData.SaveGame " + Name + " failed: " + e.Message);
			Result = SaveResult.Failed;
			// On failure, an empty array is returned and Result is set to Failed.
			return new byte[0];
		}
		finally
		{
			writer = null;
		}
	}

	public SaveResult LoadGame(byte[] data, bool headerOnly)
	{
		try
		{
			BinaryReader fileReader = new BinaryReader(new MemoryStream(data));
			if(fileReader.ReadString() != kFileTag)
			{
				return SaveResult.Failed;
			}
			uint storedCrc = fileReader.ReadUInt32();
			// Everything after the tag and CRC is treated as the payload.
			byte[] payload = fileReader.ReadBytes(data.Length - (int)fileReader.BaseStream.Position);
			Crc32 crc = new Crc32();
			crc.Update(payload);
			if((uint)crc.Value != storedCrc)
			{
				return SaveResult.Failed;
			}

			BinaryReader bodyReader = new BinaryReader(new MemoryStream(payload));
			VersionNumber = bodyReader.ReadSingle();
			int deviceCount = bodyReader.ReadInt32();
			for(int i = 0; i < deviceCount; ++i)
			{
				DeviceDataEntry device = new DeviceDataEntry();
				device.ID = bodyReader.ReadString();
				device.DeviceName = bodyReader.ReadString();
				device.SaveTime = DateTime.FromBinary(bodyReader.ReadInt64());
				DeviceData[device.ID] = device;
			}
			if(headerOnly)
			{
				// A header-only load stops after the version and device entries and does not touch
				// any handler.
				return SaveResult.Success;
			}

			int blockCount = bodyReader.ReadInt32();
			for(int i = 0; i < blockCount; ++i)
			{
				string identifier = bodyReader.ReadString();
				// The block is read in full even when no handler matches, so blocks with unknown
				// identifiers are skipped and the stream stays in step.
				byte[] block = bodyReader.ReadBytes(bodyReader.ReadInt32());
				ISaveHandler handler = handlers.Find(h => h.Identifier == identifier);
				if(handler != null)
				{
					reader = new BinaryReader(new MemoryStream(block));
					handler.Load(new SaveDataEventArgs(this));
				}
			}
			return SaveResult.Success;
		}
		catch(Exception e)
		{
			Debug.LogError("SaveData.LoadGame " + Name + " failed: " + e.Message);
			return SaveResult.Failed;
		}
		finally
		{
			// Clearing the reader stops ReadData_* from being used outside a handler's Load call.
			reader = null;
		}
	}
}
