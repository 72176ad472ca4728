using UnityEngine;

public class GlobalData : MonoBehaviour, ISaveHandler
{
	public const string kSaveName = "BloodoutSave";

	private static GlobalData instance = null;
	public static GlobalData Instance
	{
		get
		{
			if(instance == null)
			{
				// The first access searches the scene; after that the cached reference is reused
				// until it compares equal to null again, as a destroyed Unity object does.
				instance = FindObjectOfType(typeof(GlobalData)) as GlobalData;
			}
			return instance;
		}
	}

	// The real-money purchases, beside this component.
	public IAPManager IAP
	{
		get { return GetComponent<IAPManager>(); }
	}

	public string Identifier
	{
		get { return kSaveName; }
	}

	// The holders of saved state, in the order they are written and read (equipped items refer to the inventory).
	private ISaveable[] Saveables()
	{
		return new ISaveable[] { ApplicationSettings.instance, PlayerStats.instance, PlayerInventory.instance, PlayerEquipped.instance, StoreData.Instance, DeathDomeDailyData.Instance };
	}

	public void Save(SaveDataEventArgs args)
	{
		// Save and Load walk the same list, so each holder reads back in the order it was written.
		foreach(ISaveable saveable in Saveables())
		{
			saveable.Save(args.SaveData);
		}
	}

	public void Load(SaveDataEventArgs args)
	{
		foreach(ISaveable saveable in Saveables())
		{
			saveable.Load(args.SaveData);
		}
	}
}
