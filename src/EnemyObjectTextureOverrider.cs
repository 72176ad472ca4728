/*
 * Applies per-difficulty texture overrides to this object once the combat enemy is known. Start
 * makes one attempt, and Update retries every frame until textureOverrideApplied is set. The flag
 * is set as soon as an enemy exists, whether or not an entry matches its personality type. A
 * matching entry's overrides go to TextureOverrideUtil's asynchronous coroutine, which is handed
 * mLoadedHandles; those handles are disposed when the object is destroyed.
 */
using UnityEngine;
using DataBundle;
using System.Collections.Generic;

public class EnemyObjectTextureOverrider : MonoBehaviour
{
    bool textureOverrideApplied = false;
    private List<DataBundleRecordHandle<TextureDatabaseEntry>> mLoadedHandles = new List<DataBundleRecordHandle<TextureDatabaseEntry>>();
    public List<EnemyTextureOverrider.DifficultyTextureOverride> mDifficultySet = new List<EnemyTextureOverrider.DifficultyTextureOverride>();

    void Start()
    {
        ApplyTextureOverride();
    }

    void Update()
    {
        if (!textureOverrideApplied)
            ApplyTextureOverride();
    }

    /// <summary>
    /// Returns the first entry whose type equals the difficulty, so later duplicates are ignored;
    /// returns null when none match.
    /// </summary>
    private EnemyTextureOverrider.DifficultyTextureOverride GetOverrideByDifficulty(EEnemyMovePersonalityTypes difficulty)
    {
        foreach (EnemyTextureOverrider.DifficultyTextureOverride overrideChoice in mDifficultySet)
        {
            if (overrideChoice.type == difficulty)
            {
                return overrideChoice;
            }
        }
        return null;
    }

    private void ApplyTextureOverride()
    {
        // Returns without setting the flag, so Update tries again next frame.
        if (CombatManager.Get() == null)
            return;

        EnemyController enemy = CombatManager.Get().enemy;
        if (enemy != null)
        {
            EEnemyMovePersonalityTypes difficulty = enemy.brain.GetPersonalityType();
            EnemyTextureOverrider.DifficultyTextureOverride currentOverride = GetOverrideByDifficulty(difficulty);
            if (currentOverride != null)
            {
                textureOverrideApplied = true;
                StartCoroutine(TextureOverrideUtil.ProcessTextureRequestsOnObjectAsynch(gameObject, currentOverride.overrides, this, mLoadedHandles));
            }
            else
            {
                // Set even without a match, so Update stops repeating the lookup every frame.
                textureOverrideApplied = true;
            }
        }
    }

    // handle destroyed event of this sprite
	void OnDestroy() 
	{ 
        DisposeOfHandles();
	}

    // dispose of any loaded data
    private void DisposeOfHandles() 
    {
        foreach (DataBundleRecordHandle<TextureDatabaseEntry> handle in mLoadedHandles) 
        {
            if( handle != null ) { handle.Dispose(); }    
        }

        // Cleared after disposal so a handle is not disposed twice.
        mLoadedHandles.Clear();
    }
}
