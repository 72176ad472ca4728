/*
 * Keeps a static registry of named SaveData entries and moves their bytes between those entries
 * and storage locations. A name is first registered with InitializeSave, which can start a
 * coroutine that records each location's path in the entry. Save serialises the entry through
 * SaveData.SaveGame; for the Local target it writes the local file and keeps the prior copy as a
 * .bak, and in the editor it also writes the app-default file. The Load coroutine waits for the
 * entry to be idle and its targets initialised, reads the recorded path, and falls back once to
 * the .bak copy. ChooseSaveTarget loads only the headers of two targets and compares their
 * per-device save times to pick one, asking a callback when they conflict. Single values go
 * through PlayerPrefs, and a lazily created persistent component hosts the coroutines and saves
 * every entry on pause and quit.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;

// Manages the loading and saving of game data.
public class SaveManager : MonoBehaviour
{
	
	/// <summary>
	/// Backing field for Instance; OnDestroy resets it to null only when the destroyed component is
	/// this one.
	/// </summary>
	private static SaveManager instance = null;
	/// <summary>
	/// Created on first access: a new GameObject kept across scene loads carries the component, so
	/// static methods have something to start coroutines on. Once ApplicationUtilities.HasShutdown
	/// is true, a missing instance is not recreated and null is returned.
	/// </summary>
	public static SaveManager Instance
	{
		get
		{
			if(instance == null && !ApplicationUtilities.HasShutdown)
			{
				GameObject obj = new GameObject("SaveManager");
				DontDestroyOnLoad(obj);
				instance = obj.AddComponent<SaveManager>();
			} 
			
			return instance;
		}
	}

	/// <summary>
	/// Registry keyed by save name, shared by every static method; it survives scene loads but is
	/// cleared when the registered instance is destroyed.
	/// </summary>
	private static Dictionary<string, SaveData> saveData = new Dictionary<string, SaveData>();

	/// <summary>
	/// Cleared in Save when SaveGame does not succeed, and reported in the pause log.
	/// </summary>
	private static bool hasPendingSaves = false;

	/// <summary>
	/// Bit mask of targets treated as initialised; IsInitialized compares SaveTarget flags against
	/// its Data, and Load waits on that check.
	/// </summary>
	private static BitVector32 targetInitialized = new BitVector32(0);

	/// <summary>
	/// Lock object shared by Save and Load.
	/// </summary>
	private static UnityEngine.Object thisLock = new UnityEngine.Object();

	static SaveManager()
	{
		// BitVector32's int indexer treats its argument as a mask, so these three lines set the
		// bits 2, 16 and 4, giving Data = 22 before the class is first used.
		targetInitialized[2] = true;
		targetInitialized[16] = true;
		targetInitialized[4] = true;
	}

	private void OnDestroy()
	{
		if(GeneralConfig.LogOutput)
		{
			Debug.Log("SaveManager.OnDestroy()");
		}

		// Only the registered instance clears the registry, so destroying a stray duplicate
		// component leaves the live saves intact.
		if(instance == this)
		{
			saveData.Clear();
			instance = null;
		}
	}

	private void Update()
	{

	}

	private void OnApplicationPause(bool pause)
	{
		// Only the transition into pause saves; resuming (pause false) does nothing.
		if(pause)
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("SaveManager.OnApplicationPause(): hasPendingSaves=" + hasPendingSaves);
			}

			// Save on exit.
			SaveOnExit();
		}
	}

	private void OnApplicationQuit()
	{
		if(GeneralConfig.LogOutput)
		{
			Debug.Log("SaveManager.OnApplicationQuit()");
		}

		// Save on exit.
		SaveOnExit();
	}

	private void SaveOnExit()
	{
		// Copies the keys first, so an OnSaveComplete callback that adds or removes registry
		// entries does not invalidate the enumeration. Each entry is saved with the default
		// Local|Cloud target.
		foreach(string saveName in new List<string>(saveData.Keys))
		{
			Save(saveName);
		}
	}

	/// <summary>
	/// Suffix of the single fallback copy: Save copies the local file to this name before
	/// overwriting it, Load retries with it once, and DeleteSave removes it.
	/// </summary>
	public static readonly string kBackupFileExtension = ".bak";
	/// <summary>
	/// Header-load tries per target in ChooseSaveTarget; another try happens only after a Failed
	/// result.
	/// </summary>
	private const int kHeaderLoadAttempts = 3;
	
	public static string DefaultSaveDirectory
	{
		get
		{
			return Application.streamingAssetsPath;
		}
	}

	// Check if the specified sources have been initialized.
	public static bool IsInitialized(SaveTarget targets)
	{
		// Every requested bit must be set. With Data 22, a targets value of 6 gives 22 & 6 = 6 and
		// passes, while 10 gives 22 & 10 = 2 and fails.
		bool isInitialized = ((targetInitialized.Data & (int)targets) == (int)targets);

		return isInitialized;
	}

	public static SaveData GetSaveData(string saveName)
	{
		// Returns null, with a warning, for names never passed to InitializeSave or removed by
		// DestroySave.
		if(saveData.ContainsKey(saveName))
		{
			return saveData[saveName];
		}
		else
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.LogWarning("Tried to access a save without initializing it first: " + saveName);
			}

			return null;
		}
	}

	// Inits the save.
	public static SaveData InitializeSave(string saveName, SaveTarget targets)
	{
		return InitializeSave(saveName, targets, true);
	}

	// Init the save and test save availability from all sources.
	public static SaveData InitializeSave(string saveName, SaveTarget targets, bool testSaveAvailable)
	{
		// An existing entry is returned as is: a second call with different targets keeps the
		// original targets and starts no new availability test.
		if( !saveData.ContainsKey(saveName) )
		{
			saveData[saveName] = new SaveData(targets);
			saveData[saveName].Name = saveName;
			
			if(testSaveAvailable)
			{
				// The test runs as a coroutine on the persistent instance, so paths may still be
				// unset when this method returns; Load re-runs the test for its own target before
				// reading.
				Instance.StartCoroutine( TestSaveAvailability(saveName) );
			}
		}

		return saveData[saveName];
	}

	// Destroys the save.
	public static void DestroySave(string saveName)
	{
		if(saveData.ContainsKey(saveName))
		{
			// Only the in-memory entry is dropped; files on disk stay, and DeleteSave removes
			// those.
			saveData.Remove(saveName);
		}
	}

	// Adds an ISaveHandler component to the save.
	public static void AddSaveHandler(string saveName, ISaveHandler handler)
	{
		// Calls for unregistered names are silently ignored.
		if(saveData.ContainsKey(saveName))
		{
			saveData[saveName].AddSaveHandler(handler);
		}
	}

	// Removes an ISaveHandler component from the save.
	public static void RemoveSaveHandler(string saveName, ISaveHandler handler)
	{
		if(saveData.ContainsKey(saveName))
		{
			saveData[saveName].RemoveSaveHandler(handler);
		}
	}
	
	// Check if a save is available from the specified source.
	public static IEnumerator TestSaveAvailability(SaveData sd, SaveTarget target)
	{
		// GRIP
		if(SaveData.ShouldUseTarget(target, SaveTarget.GripNetwork))
		{
		}
		// Cloud
		else if(SaveData.ShouldUseTarget(target, SaveTarget.Cloud))
		{
			// The branches form an else-if chain checked in the order GRIP, cloud, local, app
			// default, so one call handles at most one location, and a GRIP match does nothing.
			// The cloud branch acts only when cloud storage reports itself available.
			Debug.Log("Should Use cloud save.");
			// Cloud Save
			bool isCloudSaveAvailable = FileManager.CheckCloudStorageAvailability();

			if(isCloudSaveAvailable)
			{
				Debug.Log("Cloud Save available.");
				
				// Busy stays true until both lookups report back; a Load started meanwhile waits
				// on it before reading the record.
				sd.Busy = true;

				// Counts finished lookups; the loop below yields one frame at a time until both
				// callbacks have run and it reaches 2.
				int searchComplete = 0;
				
				FileManager.FindFilePathInCloud(sd.Name, delegate(FileData fileData)
				{
					// Document does exist in cloud
					if(GeneralConfig.LogOutput)
					{
						Debug.Log( string.Format("save FileManager.FindFilePathInCloud: exists={0}, path={1}", fileData.Exists, fileData.Path) );
					}
					if(fileData.Exists)
					{
						// Only the main file's path is recorded; a missing cloud file leaves any
						// earlier record unchanged.
						sd.SetSaveRecord(SaveTarget.Cloud, fileData.Path);
					}
					
					++searchComplete;
				});
				
				// The backup lookup only logs and counts toward completion; its path is not
				// stored.
				FileManager.FindFilePathInCloud(sd.Name + kBackupFileExtension, delegate(FileData fileData)
				{
					// Document does exist in cloud
					if(GeneralConfig.LogOutput)
					{
						Debug.Log( string.Format("save FileManager.FindFilePathInCloud: exists={0}, path={1}", fileData.Exists, fileData.Path) );
					}
					
					++searchComplete;
				});
				
				while(searchComplete != 2)
				{
					yield return null;
				}
				
				sd.Busy = false;
			}
		}
		// Local
		else if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// Only the first call fills in the path PersistentDataPath/name; for a save named
			// profile that is "<persistent>/profile".
			if(!sd.HasSaveRecord(SaveTarget.Local))
			{
				sd.SetSaveRecord(SaveTarget.Local, string.Format("{0}/{1}", ApplicationUtilities.PersistentDataPath, sd.Name) );
			}
		}
		// Application
		else if(SaveData.ShouldUseTarget(target, SaveTarget.AppDefault))
		{
			if(!sd.HasSaveRecord(SaveTarget.AppDefault))
			{
				// Same rule for the app default, placed under DefaultSaveDirectory.
				sd.SetSaveRecord(SaveTarget.AppDefault, string.Format("{0}/{1}", DefaultSaveDirectory, sd.Name) );
			}
		}
	}

	// Check if a new save is available from all sources.
	public static IEnumerator TestSaveAvailability(string saveName)
	{
		// Unlike the per-target overload, this tests each target the entry uses, in order,
		// draining each inner iterator and passing its yields through, so the cloud lookups finish
		// before the local path is set. Unknown names yield nothing.
		if(saveData.ContainsKey(saveName))
		{
			SaveData sd = saveData[saveName];

			// GRIP
			if(sd.ShouldUseTarget(SaveTarget.GripNetwork))
			{
				IEnumerator test = TestSaveAvailability(sd, SaveTarget.GripNetwork);
				while(test.MoveNext())
				{
					yield return test.Current;
				}
			}
			
			// Cloud
			if(sd.ShouldUseTarget(SaveTarget.Cloud))
			{
				IEnumerator test = TestSaveAvailability(sd, SaveTarget.Cloud);
				while(test.MoveNext())
				{
					yield return test.Current;
				}
			}
			
			// Local
			if(sd.ShouldUseTarget(SaveTarget.Local))
			{
				IEnumerator test = TestSaveAvailability(sd, SaveTarget.Local);
				while(test.MoveNext())
				{
					yield return test.Current;
				}
			}
			
			// Application
			if(sd.ShouldUseTarget(SaveTarget.AppDefault))
			{
				IEnumerator test = TestSaveAvailability(sd, SaveTarget.AppDefault);
				while(test.MoveNext())
				{
					yield return test.Current;
				}
			}
		}
	}

	// Check if a save exists from cloud/local.
	public static bool SaveExists(string saveName)
	{
		if(saveData.ContainsKey(saveName))
		{
			SaveData sd = saveData[saveName];

			// Cloud counts only while storage is reachable and a path was recorded; local also
			// needs the file on disk, and a local .bak copy alone does not count.
			if( sd.ShouldUseTarget(SaveTarget.Cloud) && FileManager.CloudStorageAvailable && sd.HasSaveRecord(SaveTarget.Cloud) )
			{
				return true;
			}
			else if( sd.ShouldUseTarget(SaveTarget.Local) && sd.HasSaveRecord(SaveTarget.Local) && File.Exists( sd.GetSaveRecord<string>(SaveTarget.Local) ) )
			{
				return true;
			}
		}

		return false;
	}
	
	public static IEnumerator SaveWithDelay(string saveName, float seconds)
	{
		// Waits in scaled game time, then saves to the default Local|Cloud target; nothing happens
		// until the iterator is run, e.g. by StartCoroutine.
		yield return new WaitForSeconds(seconds);
		Save(saveName);
	}
	// Save save to local device and cloud.
	public static void Save(string saveName)
	{
		// In the Save overload below, only the Local flag leads to a file write; the Cloud flag
		// has no write branch there.
		Save(saveName, SaveTarget.Local | SaveTarget.Cloud);
	}
	
	// Save save to the selected target.
	public static void Save(string saveName, SaveTarget target)
	{
		// Shares thisLock with Load.
		lock(thisLock)
		{ 
		Debug.Log ("savegame START SAVING at time: "+Time.time+".");
		if(saveData.ContainsKey(saveName))
		{
			SaveData sd = saveData[saveName];
				// Serialisation runs first and sets sd.Result; the buffer is written only when
				// that result is Success.
				byte[] fileBuffer = sd.SaveGame();

				
				if(GeneralConfig.LogOutput)
				{
					Debug.Log( string.Format("SaveManager.Save {0} to {1}, RESULT={2}, LENGTH={3}bytes", saveName, target, sd.Result, fileBuffer.Length));
				}
				
				// On a failed serialisation nothing is written, so files from the previous
				// successful save remain in place.
				if(sd.Result != SaveResult.Success)
				{
					
					// We are not saving right now.
					hasPendingSaves = false;
				}
				else
				{
					// Local
					if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
					{
						string localSaveFilename = sd.GetSaveRecord<string>(SaveTarget.Local);
						
						// The previous file is copied to name.bak, overwriting any older backup,
						// before the new bytes go in, so Load can fall back to the previous
						// contents if the new file fails to load.
						if(File.Exists(localSaveFilename))
						{
							File.Copy(localSaveFilename, localSaveFilename + ".bak", true);
						}
						
						FileManager.SaveFile(localSaveFilename, fileBuffer);
					}
					
					// Application
					if( SaveData.ShouldUseTarget(target, SaveTarget.AppDefault) && Application.isEditor )
					{
						// The app-default copy under StreamingAssets is written only when running
						// in the editor.
						string appSaveFilename = sd.GetSaveRecord<string>(SaveTarget.AppDefault);
						
						FileManager.SaveFile(appSaveFilename, fileBuffer);
					}
				}
				
				// Runs after success and failure alike, and OnSaveComplete fires either way, so
				// handlers must check sd.Result.
				sd.ScheduleNextAutoSave(false);
				
				if(sd.OnSaveComplete != null)
				{
					sd.OnSaveComplete(sd);
				}
			}
			else if(GeneralConfig.LogOutput)
			{
				Debug.LogError("Tried to save without initializing it first: " + saveName);
			}

			// Reached after every Save call, including calls for unregistered names.
			AJavaTools.Backup.DataChanged();
		}
	}
	
	// Load save from the selected target.
	public static IEnumerator Load(string saveName, SaveTarget target)
	{
		// Loads the full save rather than only its header.
		return Load(saveName, target, false);
	}

	// Load save from the selected target.
	public static IEnumerator Load(string saveName, SaveTarget target, bool headerOnly)
	{
			// Nothing here runs until the iterator is advanced, either by StartCoroutine or by
			// loops such as the ones in ChooseSaveTarget.
			lock(thisLock)
			{ 
			Debug.Log ("loadgame START Loading at time: "+Time.time+".");
			Debug.Log (Environment.StackTrace);
			if(saveData.ContainsKey(saveName))
			{
				SaveData sd = saveData[saveName];
			
				if(GeneralConfig.LogOutput)
				{
					Debug.Log( string.Format("SaveManager.Load {0} from {1}, START", saveName, target.ToString()) );
				}
			
				// Wait until save is ready.
				while(sd.Busy)
				{
					// Busy is set by the cloud availability test, so this waits out its lookups;
					// Result only becomes InProgress once that wait ends.
					yield return null;
				}
				
				// Reset.
				sd.Result = SaveResult.InProgress;
				
				// Wait until source has been initialized.
				while(!IsInitialized(target))
				{
					yield return null;
				}
				
				// Wait until all save availability tests are complete.
				IEnumerator test = TestSaveAvailability(sd, target);
				// Re-runs the availability test for this target alone, so a path already recorded
				// is kept and a missing one is filled in before reading.
				while(test.MoveNext())
				{
					yield return test.Current;
				}
				
				
				// GRIP
				if(SaveData.ShouldUseTarget(target, SaveTarget.GripNetwork))
				{
					// For now mark it not found.
					sd.Result = SaveResult.NotFound;
				}
				// Cloud when available, or local
				else if(!SaveData.ShouldUseTarget(target, SaveTarget.Cloud) || FileManager.CloudStorageAvailable)
				{
						// Starts from NotFound, so an empty path, an unreadable file or an empty
						// buffer all end as NotFound unless LoadGame says otherwise.
						sd.Result = SaveResult.NotFound;
				
						// A null or empty path skips the read loop entirely.
						string filePath = sd.GetSaveRecord<string>(target);
						bool triedBackup = false;
				
						byte[] fileBuffer;
						
						// At most two passes, first the recorded path and then path + .bak. For
						// example, if "<persistent>/profile" fails to load,
						// "<persistent>/profile.bak" is tried, and the loop ends with whatever
						// Result that second try produced.
						while(!string.IsNullOrEmpty(filePath))
						{
							Debug.Log("savegame Load 1");
							// Read the entire file and then attempt to write the file to the system.
							fileBuffer = null;
							
							
							// Paths inside an Android package are jar URLs that File cannot open,
							// so they are fetched with WWW, and the coroutine yields until the
							// request is done.
							if(filePath.Contains("jar:file://"))
							{
								WWW jarFile = new WWW(filePath);
								if(!jarFile.isDone)
								{
									yield return jarFile;
								}
								
								fileBuffer = jarFile.bytes;
								jarFile.Dispose();
								
							}
							else
							{
								// Cloud paths skip the File.Exists check because they are read
								// through FileManager.LoadFile, which reports back through a
								// callback.
								if(File.Exists(filePath) || SaveData.ShouldUseTarget(target, SaveTarget.Cloud))
								{
									Debug.Log("savegame Load 2");
									// Wall-clock limit of 60 seconds. On expiry Result is NotFound
									// and, if the callback has not run, fileBuffer is still null,
									// so LoadGame is skipped and the backup is tried next.
									DateTime timeout = DateTime.Now.AddSeconds(60);
									bool loadComplete = false;
									
									FileManager.LoadFile(filePath, delegate(FileData result)
									{
										Debug.Log("savegame Load 3");
										fileBuffer = result.Data;
										loadComplete = true;
									});
									
									while(!loadComplete)
									{
										Debug.Log("savegame Load 4");
										yield return null;
										
										if(DateTime.Now > timeout)
										{
											Debug.Log("savegame Load 5 BAD");
											sd.Result = SaveResult.NotFound;
											break;
										}
									}
								}
							}
							
							// A null or empty buffer leaves Result as it is; otherwise LoadGame
							// decides it, reading only the header when headerOnly is set.
							if(fileBuffer != null && fileBuffer.Length > 0)
							{
								Debug.Log("savegame Load 6");
								sd.Result = sd.LoadGame(fileBuffer, headerOnly);
							}
							
							// The backup is tried only when the main file did not give Success,
							// and only once.
							if(sd.Result == SaveResult.Success || triedBackup)
							{
								break;
							}
							Debug.Log("savegame Load 7 BACKUP");
							triedBackup = true;
							filePath += kBackupFileExtension;
						}
					}
				// Cloud, with no cloud storage to load from
				else
				{
					// A cloud target while cloud storage is unavailable ends as NotFound without
					// falling back to the local file.
					sd.Result = SaveResult.NotFound;
				}
				
					if(GeneralConfig.LogOutput)
					{
						Debug.Log( string.Format("savegame SaveManager.Load {0} from {1}, RESULT={2}, headerOnly={3}", saveName, target.ToString(), sd.Result.ToString(), headerOnly) );
					}
			}
			else if(GeneralConfig.LogOutput)
			{
				Debug.LogError("savegame Tried to load a save without initializing it first: " + saveName);
			}
		}
	}
	
	public static bool IsLoading(string saveName)
	{
		if(saveData.ContainsKey(saveName))
		{
			SaveData sd = saveData[saveName];
			// Returns true for any result other than Success, Failed or NotFound, such as the
			// InProgress set by Load, and also for names that are not registered.
			if(sd.Result == SaveResult.Success || sd.Result == SaveResult.Failed || sd.Result == SaveResult.NotFound)
			{
				return false;
			}
		}
		
		return true;
	}

	// Deletes the save from cloud/local.
	public static void DeleteSave(string saveName)
	{
		if(saveData.ContainsKey(saveName))
		{
			SaveData sd = saveData[saveName];
			
			// Cloud
			if(sd.ShouldUseTarget(SaveTarget.Cloud))
			{
				// The cloud record is deleted through File.Delete as a file-system path; nothing
				// is deleted when no cloud path was recorded.
				string cloudSaveFilename = sd.GetSaveRecord<string>(SaveTarget.Cloud);
				
				if(!string.IsNullOrEmpty(cloudSaveFilename))
				{
					File.Delete(cloudSaveFilename);
					File.Delete(cloudSaveFilename + kBackupFileExtension);
				}
			}
			
			// Local
			if(sd.ShouldUseTarget(SaveTarget.Local))
			{
				string localSaveFilename = sd.GetSaveRecord<string>(SaveTarget.Local);
				
				File.Delete(localSaveFilename);
				// File.Delete does nothing for a missing file, so this also runs when no backup
				// exists.
				File.Delete(localSaveFilename + kBackupFileExtension);
			}
		}
		else if(GeneralConfig.LogOutput)
		{
			Debug.LogError("Tried to delete save without initializing it first: " + saveName);
		}
	}

	/// <summary>
	/// Chooses which PlayerPrefs setter and getter type SaveValue uses.
	/// </summary>
	private enum ValueStorageType
	{
		Int,
		Float,
		String
	}
	private static ValueStorageType GetStorageType(Type t)
	{
		// Maps by TypeCode: every integer width and bool go to Int, float and double go to Float,
		// and everything else, such as char, decimal or string, goes to String. Enums report their
		// underlying integer TypeCode and so also map to Int.
		switch(Type.GetTypeCode(t))
		{
		// Integer Types
		case TypeCode.SByte:
		case TypeCode.Byte:
		case TypeCode.Int16:
		case TypeCode.UInt16:
		case TypeCode.Int32:
		case TypeCode.UInt32:
		case TypeCode.Int64:
		case TypeCode.UInt64:
		case TypeCode.Boolean:
			return ValueStorageType.Int;
		// Float Types
		case TypeCode.Double:
		case TypeCode.Single:
			return ValueStorageType.Float;
		default:
			return ValueStorageType.String;
		}
	}

	public static void SaveValue<T>(string key, T value, SaveTarget target)
	{
		if(value == null || string.IsNullOrEmpty(key) )
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("Invalid key or value.");
			}

			return;
		}

		// Local
		if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// Only the Local flag stores anything; other targets make this call a no-op.
			switch( GetStorageType(typeof(T)) )
			{
			case ValueStorageType.Int:
				// Convert.ToInt32 throws OverflowException for values outside the int range, such
				// as a long of 3000000000; true becomes 1 and false becomes 0.
				PlayerPrefs.SetInt(key, Convert.ToInt32(value));
				break;
			case ValueStorageType.Float:
				// Double values are narrowed to float precision.
				PlayerPrefs.SetFloat(key, Convert.ToSingle(value));
				break;
			default:
			case ValueStorageType.String:
				// Strings and other types are stored as their ToString text, which the string
				// overload of LoadValue reads back.
				PlayerPrefs.SetString(key, value.ToString());
				break;
			}
		}
	}

	public static void DeleteValue(string key, SaveTarget target)
	{
		if(string.IsNullOrEmpty(key) )
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("Invalid key.");
			}
			
			return;
		}
		
		// Local
		if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// As with SaveValue, only the Local flag removes anything.
			PlayerPrefs.DeleteKey(key);
		}
	}

	public static IEnumerator LoadValue(string key, SaveTarget target, int defaultValue, Action<int> onComplete)
	{
		// Returns the iterator without running it; the callback fires when the iterator is first
		// advanced.
		return LoadValue(key, target, defaultValue, null, onComplete);
	}

	public static IEnumerator LoadValue(string key, SaveTarget target, int defaultValue, int? ownerID, Action<int> onComplete)
	{
		if(string.IsNullOrEmpty(key) || onComplete == null)
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("Invalid key or onComplete action.");
			}
			
			if(onComplete != null)
			{
				// The default is still delivered through onComplete when the key is invalid, so a
				// caller waiting for the callback gets an answer.
				onComplete(defaultValue);
			}
			yield break;
		}
		
		// GRIP
		if(SaveData.ShouldUseTarget(target, SaveTarget.GripNetwork))
		{
		}
		// Local
		else if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// PlayerPrefs returns defaultValue for an absent key. The callback runs on the first
			// MoveNext without yielding a frame, and a target matching GripNetwork skips this
			// branch and gets defaultValue below.
			onComplete(PlayerPrefs.GetInt(key, defaultValue));
			yield break;
		}

		// Default
		onComplete(defaultValue);
	}

	public static IEnumerator LoadValue(string key, SaveTarget target, float defaultValue, Action<float> onComplete)
	{
		return LoadValue(key, target, defaultValue, null, onComplete);
	}
	
	public static IEnumerator LoadValue(string key, SaveTarget target, float defaultValue, int? ownerID, Action<float> onComplete)
	{
		if(string.IsNullOrEmpty(key) || onComplete == null)
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("Invalid key or onComplete action.");
			}
			
			if(onComplete != null)
			{
				onComplete(defaultValue);
			}
			yield break;
		}
		
		// GRIP
		if(SaveData.ShouldUseTarget(target, SaveTarget.GripNetwork))
		{
		}
		// Local
		else if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// Same flow as the int overload, using the float store.
			onComplete(PlayerPrefs.GetFloat(key, defaultValue));
			yield break;
		}
		
		// Default
		onComplete(defaultValue);
	}

	public static IEnumerator LoadValue(string key, SaveTarget target, string defaultValue, Action<string> onComplete)
	{
		return LoadValue(key, target, defaultValue, null, onComplete);
	}
	
	public static IEnumerator LoadValue(string key, SaveTarget target, string defaultValue, int? ownerID, Action<string> onComplete)
	{
		if(string.IsNullOrEmpty(key) || onComplete == null)
		{
			if(GeneralConfig.LogOutput)
			{
				Debug.Log("Invalid key or onComplete action.");
			}
			
			if(onComplete != null)
			{
				onComplete(defaultValue);
			}
			yield break;
		}
		
		// Local
		if(SaveData.ShouldUseTarget(target, SaveTarget.Local))
		{
			// This overload has no GripNetwork branch, so the Local check alone decides.
			onComplete(PlayerPrefs.GetString(key, defaultValue));
			yield break;
		}
		
		// Default
		onComplete(defaultValue);
	}

	// Chooses a target to load from when save exists in multiple.
	public static IEnumerator ChooseSaveTarget(string saveName, SaveTarget targetA, SaveTarget targetB, Action<SaveTarget, DeviceData> onResult, Action<DeviceData, DeviceData, Action<bool>> onReconcile)
	{
		// Compared with entry IDs to recognise this device's saves, and used as a key into both
		// targets' device data.
		string userId = ApplicationUtilities.UserID;
		DeviceData combinedDeviceData = new DeviceData();

		DeviceData targetAData = null;
		DeviceData targetBData = null;
		
		// saveName must already be initialised: GetSaveData returns null otherwise, and the Clear
		// below would throw.
		SaveData sd = GetSaveData(saveName);
		
		SaveTarget result = SaveTarget.None;
		StringBuilder log = null; 
		
		log = new StringBuilder();

		// The shared DeviceData is cleared before each header load, so the copy taken afterwards
		// holds only that target's entries.
		sd.DeviceData.Clear();

		// Header-only loads: a Failed result is retried for up to three tries in total, while
		// Success or NotFound stop the loop at once.
		for( int attempt = 0; attempt < kHeaderLoadAttempts; ++attempt )
		{
			IEnumerator load = SaveManager.Load(saveName, targetA, true);
			while(load.MoveNext())
			{
				yield return load.Current;
			}
			
			if(sd.Result != SaveResult.Failed)
			{
				break;
			}
		}

		if(sd.Result == SaveResult.Success)
		{
			// Copied because sd.DeviceData is cleared and refilled for the next target.
			targetAData = new DeviceData(sd.DeviceData);
		}

		sd.DeviceData.Clear();

		for( int attempt = 0; attempt < kHeaderLoadAttempts; ++attempt )
		{
			IEnumerator load = SaveManager.Load(saveName, targetB, true);
			while(load.MoveNext())
			{
				yield return load.Current;
			}
			
			if(sd.Result != SaveResult.Failed)
			{
				break;
			}
		}
		
		if(sd.Result == SaveResult.Success)
		{
			targetBData = new DeviceData(sd.DeviceData);
		}

		sd.DeviceData.Clear();
			
		// When neither target or only one target has device entries, the choice needs no time
		// comparison.
		if( (targetAData == null || targetAData.Count == 0) && (targetBData == null || targetBData.Count == 0) )
		{
			if( log != null )
			{
				log.AppendFormat("result = {0}, neither target exists, defaulting to first (other = {1})\n", targetA, targetB);
			}

			result = targetA;
		}
		else if( targetAData != null && targetAData.Count > 0 && (targetBData == null || targetBData.Count == 0) )
		{
			if( log != null )
			{
				log.AppendFormat("result = {0}, other target does not exist = {1}\n", targetA, targetB);
			}

			result = targetA;
		}
		else if( targetBData != null && targetBData.Count > 0 && (targetAData == null || targetAData.Count == 0) )
		{
			if( log != null )
			{
				log.AppendFormat("result = {0}, other target does not exist = {1}\n", targetB, targetA);
			}

			result = targetB;
		}
		else
		{
			// Finds each target's newest entry and, per device ID, keeps the newer entry across
			// both targets in combinedDeviceData. For example, device X at 10:00 on A and at 11:00
			// on B keeps B's 11:00 entry.
			DeviceDataEntry latestTargetASave = null;
			DeviceDataEntry latestTargetBSave = null;
			
			foreach(DeviceDataEntry entry in targetAData.Values)
			{
				if( log != null )
				{
					log.AppendFormat("{0} save = {1} @ {2}\n", targetA, entry.DeviceName, entry.SaveTime.ToLocalTime().ToString() );
				}

				if( latestTargetASave == null || entry.SaveTime > latestTargetASave.SaveTime )
				{
					latestTargetASave = entry;
				}

				string id = entry.ID;
				
				if( !combinedDeviceData.ContainsKey(id) || entry.SaveTime > combinedDeviceData[id].SaveTime )
				{
					combinedDeviceData[id] = entry;
				}
			}

			foreach(DeviceDataEntry entry in targetBData.Values)
			{
				if( log != null )
				{
					log.AppendFormat("{0} save = {1} @ {2}\n", targetB, entry.DeviceName, entry.SaveTime.ToLocalTime().ToString() );
				}
				
				if( latestTargetBSave == null || entry.SaveTime > latestTargetBSave.SaveTime )
				{
					latestTargetBSave = entry;
				}

				string id = entry.ID;
				
				if( !combinedDeviceData.ContainsKey(id) || entry.SaveTime > combinedDeviceData[id].SaveTime )
				{
					combinedDeviceData[id] = entry;
				}
			}
			
			if( log != null )
			{
				log.AppendFormat("{0} LATEST save = {1} @ {2}\n", targetA, latestTargetASave.DeviceName, latestTargetASave.SaveTime.ToLocalTime().ToString() );
			}
			
			if( log != null )
			{
				log.AppendFormat("{0} LATEST save = {1} @ {2}\n", targetB, latestTargetBSave.DeviceName, latestTargetBSave.SaveTime.ToLocalTime().ToString() );
			}

			// Option A: both targets' newest entry belongs to this user and the user's times
			// match, so both hold the same save and A is kept.
			if( latestTargetASave.ID == latestTargetBSave.ID && latestTargetBSave.ID == userId  && targetAData[userId].SaveTime == targetBData[userId].SaveTime)
			{
				// Latest save ID is the user's device, pick the most recent save.
				result = targetA;

				if( log != null )
				{
					log.AppendFormat("result = {0}, (option A) most recent device\n", result);
				}
			}
			else if( targetBData.ContainsKey(userId) && targetAData.ContainsKey(userId) && targetAData[userId].SaveTime == targetBData[userId].SaveTime && latestTargetBSave.ID != userId )
			{
				// Same save time but a different device, auto-replace target
				result = targetB;
				
				// Option B: the user's entry has the same time on both targets, but B's newest
				// entry comes from another device, so B replaces A without asking.
				if( log != null )
				{
					log.AppendFormat("result = {0}, (option B) auto replace\n", result);
				}
			}
			else if( latestTargetASave.SaveTime > latestTargetBSave.SaveTime && latestTargetBSave.ID == userId )
			{
				// Other saves are still current
				result = targetA;

				// Option C: A's newest save is later than B's newest, which is the user's own. For
				// example, A's newest at 12:00 from another device and B's newest at 11:00 from
				// this user gives A.
				if( log != null )
				{
					log.AppendFormat("result = {0}, (option C) auto keep\n", result);
				}
			}
			else if( targetAData.ContainsKey(userId) && latestTargetBSave.ID != userId )
			{
				// User's save data is more recent on targetA than targetB.

				// Save time is different, ask user...
				if( !targetBData.ContainsKey(userId) || (targetBData.ContainsKey(userId) && targetAData[userId].SaveTime > targetBData[userId].SaveTime) )
				{
					// A reconcile action is required, do that
					if( onReconcile != null )
					{
						// Option D: A has the user's entry, B's newest entry is from another
						// device, and B lacks the user's entry or holds an older one. onReconcile
						// gets both device sets and a callback, and the coroutine yields each
						// frame until that callback picks A (true) or B (false).
						if( log != null && GeneralConfig.LogOutput )
						{
							Debug.Log("ChooseSaveTarget: Reconcile conflict!");
						}

						bool reconcileComplete = false;

						onReconcile(targetAData, targetBData, delegate(bool useTargetA) {
							result = useTargetA ? targetA : targetB;
							reconcileComplete = true;
						} );
						
						while( !reconcileComplete )
						{
							yield return null;
						}
						
						if( log != null )
						{
							log.AppendFormat("result = {0}, (option D) user choice\n", result);
						}
					}
				}
			}
		}

		// Any case not matched above, including a conflict with no onReconcile, falls back to
		// targetA.
		if(result == SaveTarget.None)
		{
			result = targetA;

			if( log != null )
			{
				log.AppendFormat("result = {0}, (ERROR) defaulting to first target\n", result);
			}
		}

		// The entry is left with the merged device list, holding the newest entry per device ID
		// across both targets.
		sd.DeviceData = combinedDeviceData;
		
		if(onResult != null)
		{
			onResult(result, combinedDeviceData);
		}

		if( log != null )
		{
			// log is always created, but it is printed only when LogOutput is on.
			log.Insert(0, "SaveManager.ChooseSaveTarget:\n");

			if(GeneralConfig.LogOutput)
			{
				Debug.Log( log.ToString() );
			}
		}
	}
}
