/*
 * Keeps the player's store purchase flags and pack timing, and writes and reads them through
 * SaveData as one fixed sequence of values. Save and Load must visit the fields in the same order
 * and counts: the free pack flag, one flag per pack, three upgrade flags, the free pack's day,
 * month and year, six time parts per pack, two card values per pack, and one level per item type.
 * Marking the free pack bought stamps today's date.
 */
using System;
using UnityEngine;

public class StoreData : MonoBehaviour, ISaveable
{
	public const int kEquipmentPacks = 2;

	private static StoreData instance = null;
	public static StoreData Instance
	{
		get
		{
			if(instance == null)
			{
				// Not created here: the first StoreData found in the scene is cached, and null
				// comes back while none exists.
				instance = FindObjectOfType(typeof(StoreData)) as StoreData;
			}
			return instance;
		}
	}

	public TapJoyPurchaseState purchaseState = TapJoyPurchaseState.TapJoy_None;

	// Buying the free pack stamps the day it was bought.
	private bool m_DidPurchaseFreePack = false;
	public bool DidPurchaseFreePack
	{
		get { return m_DidPurchaseFreePack; }
		set
		{
			m_DidPurchaseFreePack = value;
			// Setting it false keeps the last stamped date.
			if(value)
			{
				m_LastFreePackPurchase_Day = DateTime.Today.Day;
				m_LastFreePackPurchase_Month = DateTime.Today.Month;
				m_LastFreePackPurchase_Year = DateTime.Today.Year;
			}
		}
	}
	// Per pack (Super, Elite): bought since its last reset.
	public bool[] m_DidPurchaseNonFreePack = new bool[kEquipmentPacks];
	public bool m_DidPurchaseCharmSlot = false;
	public bool m_DidPurchaseScavengedSkullsDoubler = false;
	public bool m_DidPurchaseExperiencePointsDoubler = false;

	/// <summary>
	/// Before a purchase or a load, these hold the date the component was constructed.
	/// </summary>
	public int m_LastFreePackPurchase_Day = DateTime.Now.Day;
	public int m_LastFreePackPurchase_Month = DateTime.Now.Month;
	public int m_LastFreePackPurchase_Year = DateTime.Now.Year;

	// Per pack: second, minute, hour, day, month, year of its last reset.
	public int[,] m_EquipmentPackDateTimes = NewPackDateTimes();

	// Per pack: the UID and rarity of the equipment card on show (-1 = none).
	public int[,] m_VisibleEquipmentCards = new int[,] { { -1, -1 }, { -1, -1 } };

	// Per kind of equipment: the player's level when its menu was last seen or one was bought.
	public int[] m_EquipmentSelectIAPLevel = new int[(int)EItemType.ITEM_TYPE_COUNT];

	public void SetEquipmentSelectIAPLevel(int level, EItemType type)
	{
		m_EquipmentSelectIAPLevel[(int)type] = level;
	}

	private static int[,] NewPackDateTimes()
	{
		// One clock read fills every pack, so all packs start with the same reset time, stored as
		// second, minute, hour, day, month, year.
		DateTime now = DateTime.Now;
		int[,] dateTimes = new int[kEquipmentPacks, 6];
		for(int pack = 0; pack < kEquipmentPacks; ++pack)
		{
			dateTimes[pack, 0] = now.Second;
			dateTimes[pack, 1] = now.Minute;
			dateTimes[pack, 2] = now.Hour;
			dateTimes[pack, 3] = now.Day;
			dateTimes[pack, 4] = now.Month;
			dateTimes[pack, 5] = now.Year;
		}
		return dateTimes;
	}

	public void Save(SaveData sd)
	{
		sd.WriteData(m_DidPurchaseFreePack);
		foreach(bool value in m_DidPurchaseNonFreePack)
		{
			sd.WriteData(value);
		}
		sd.WriteData(m_DidPurchaseCharmSlot);
		sd.WriteData(m_DidPurchaseScavengedSkullsDoubler);
		sd.WriteData(m_DidPurchaseExperiencePointsDoubler);
		sd.WriteData(m_LastFreePackPurchase_Day);
		sd.WriteData(m_LastFreePackPurchase_Month);
		sd.WriteData(m_LastFreePackPurchase_Year);
		// A multi-dimensional array is enumerated row by row, so each pack's six values come
		// together, in the order Load's nested loops read them.
		foreach(int value in m_EquipmentPackDateTimes)
		{
			sd.WriteData(value);
		}
		foreach(int value in m_VisibleEquipmentCards)
		{
			sd.WriteData(value);
		}
		// One value per item type, ITEM_TYPE_COUNT in all.
		foreach(int value in m_EquipmentSelectIAPLevel)
		{
			sd.WriteData(value);
		}
	}

	public void Load(SaveData sd)
	{
		m_DidPurchaseFreePack = sd.ReadData_Bool();
		for(int pack = 0; pack < kEquipmentPacks; ++pack)
		{
			m_DidPurchaseNonFreePack[pack] = sd.ReadData_Bool();
		}
		m_DidPurchaseCharmSlot = sd.ReadData_Bool();
		m_DidPurchaseScavengedSkullsDoubler = sd.ReadData_Bool();
		m_DidPurchaseExperiencePointsDoubler = sd.ReadData_Bool();
		m_LastFreePackPurchase_Day = sd.ReadData_Int();
		m_LastFreePackPurchase_Month = sd.ReadData_Int();
		m_LastFreePackPurchase_Year = sd.ReadData_Int();
		for(int pack = 0; pack < kEquipmentPacks; ++pack)
		{
			for(int i = 0; i < 6; ++i)
			{
				m_EquipmentPackDateTimes[pack, i] = sd.ReadData_Int();
			}
		}
		for(int pack = 0; pack < kEquipmentPacks; ++pack)
		{
			for(int i = 0; i < 2; ++i)
			{
				m_VisibleEquipmentCards[pack, i] = sd.ReadData_Int();
			}
		}
		// Reads as many levels as the array holds, matching the count Save wrote.
		for(int type = 0; type < m_EquipmentSelectIAPLevel.Length; ++type)
		{
			m_EquipmentSelectIAPLevel[type] = sd.ReadData_Int();
		}
	}
}
