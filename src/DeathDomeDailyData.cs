/*
 * Holds the daily award and bonus-fight state for the death dome and persists it through the
 * ISaveable Save/Load pair. Instance finds the scene's component on first use and caches it. Save
 * and Load must write and read the same fields in the same order, with Load skipping groups that
 * older saves lack.
 */
using System;
using UnityEngine;

public class DeathDomeDailyData : MonoBehaviour, ISaveable
{
    private static DeathDomeDailyData instance = null;
    public static DeathDomeDailyData Instance
    {
        get
        {
            // The lookup only runs while nothing is cached and HasShutdown is false; otherwise the
            // cached value, possibly null, is returned.
            if (instance == null && !HasShutdown)
            {
                instance = GameObject.FindObjectOfType(typeof(DeathDomeDailyData)) as DeathDomeDailyData;
            }

            return instance;
        }
    }

    public static bool HasShutdown
    {
        get;
        private set;
    }

	private void Start ()
    {
	    
	}
	
	private void Update ()
    {
	    
	}

    public bool DidAwardToday
    {
        get { return m_DidAwardToday; }
        set { m_DidAwardToday = value; }
    }

    public int ConsecutiveDayCount
    {
        get { return m_ConsecutiveDayCount; }
        set { m_ConsecutiveDayCount = value; }
    }

    public int DailyBonusFightsLeft
    {
        get
        {
            return m_DailyBonusFightsLeft;
        }
        set
        {
            m_DailyBonusFightsLeft = value;
        }
    }

    /// <summary>
    /// Whenever no award was given today, today's date is stamped as the last award date before
    /// being written, so an unawarded save records the save day.
    /// </summary>
    public void Save(SaveData saveData)
    {
        saveData.WriteData(m_DidAwardToday);
        if(!m_DidAwardToday)
        {
            Instance.m_LastAward_Day = DateTime.Now.Day;
            Instance.m_LastAward_Month = DateTime.Now.Month;
            Instance.m_LastAward_Year = DateTime.Now.Year;
        }
        saveData.WriteData(Instance.m_LastAward_Day);
        saveData.WriteData(Instance.m_LastAward_Month);
        saveData.WriteData(Instance.m_LastAward_Year);
        saveData.WriteData(Instance.m_ConsecutiveDayCount);
        saveData.WriteData(Instance.m_DailyBonusFightsLeft);
        saveData.WriteData(Instance.m_ShowFromStartButtonLogic);

        saveData.WriteData(Instance.m_After2ndFight);
    }

    /// <summary>
    /// Fields are read in exactly Save's order; a save below 1.24 keeps every default, and one from
    /// 1.24 up to below 2.15 reads the first seven values but keeps m_After2ndFight at false.
    /// </summary>
    public void Load(SaveData saveData)
    {
        if (saveData.VersionNumber >= 1.24f)
        {
            Instance.m_DidAwardToday = saveData.ReadData_Bool();
            Instance.m_LastAward_Day = saveData.ReadData_Int();
            Instance.m_LastAward_Month = saveData.ReadData_Int();
            Instance.m_LastAward_Year = saveData.ReadData_Int();
            Instance.m_ConsecutiveDayCount = saveData.ReadData_Int();
            Instance.m_DailyBonusFightsLeft = saveData.ReadData_Int();
            Instance.m_ShowFromStartButtonLogic = saveData.ReadData_Bool();
        }
        if (saveData.VersionNumber >= 2.15f)
        {
            Instance.m_After2ndFight = saveData.ReadData_Bool();
        }
    }

    // Data
    public bool m_DidAwardToday = false;
    public int m_LastAward_Day = 1;
    public int m_LastAward_Month = 1;
    public int m_LastAward_Year = 1;
    public int m_ConsecutiveDayCount = 3;
    public int m_DailyBonusFightsLeft = 3;

    public bool m_ShowFromStartButtonLogic = false;
    public bool m_After2ndFight = false;
    public float m_DDD_FindBonus = 5.0f;
    public float m_DDD_ArmorBonus = 0.05f;
    public float m_DDD_DamageBonus = 0.05f;
    public float m_DDD_CritBonus = 5.0f;
}
