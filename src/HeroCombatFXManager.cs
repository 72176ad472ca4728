/*
 * Spawns pooled hero combat particle effects and places them at the hero's weapon or shield joint,
 * the enemy, the hero, or a camera. combatFXPrefabs is indexed by EHeroCombatFX, and each
 * FXContainer builds one EffectInstanceCache per prefab in Start and releases them in OnDestroy.
 * One-shot Spawn methods instantiate the slot's prefabs, position them and activate them, then
 * keep no reference. Start/End pairs store the spawned objects in a field array so the matching
 * End call can hand them back through EffectCacheInstance.Destroy. Calling one of these Start
 * methods again ends its previous set first.
 */
using System;
using UnityEngine;

public class HeroCombatFXManager : MonoBehaviour
{
    /// <summary>
    /// Values double as indices into combatFXPrefabs, so HERO_COMBAT_FX_COUNT (16) must match the
    /// array size the constructor allocates.
    /// </summary>
    public enum EHeroCombatFX
    {
        ParryFX = 0,
        PerfectParryFX = 1,
        BlockFX = 2,
        PerfectBlockFX = 3,
        ClashSparksFX = 4,
        FluxLinesFX = 5,
        RageOutroFinisherFX = 6,
        ProcCritFX = 7,
        ProcFireFX = 8,
        ProcPoisonFX = 9,
        ProcShockFx = 10,
        ReviveFX = 11,
        FinisherFX = 12,
        StandardHit = 13,
        FluxActivateFX = 14,
        ReviveWings = 15,
        HERO_COMBAT_FX_COUNT = 16,
    }

    /// <summary>
    /// Serializable so the effects and cacheCount arrays can be filled per slot in the Unity
    /// inspector.
    /// </summary>
    [Serializable]
    public class FXContainer
    {
        public GameObject[] effects;
        /// <summary>
        /// Parallel to effects but may be shorter; a missing or non-positive entry gives that
        /// prefab a cache of 1.
        /// </summary>
        public int[] cacheCount;
        /// <summary>
        /// One cache per effects entry at the same index; null until InitCache runs and again after
        /// ClearCache.
        /// </summary>
        private EffectInstanceCache[] mInstanceCaches;

        /// <summary>
        /// True when at least one prefab reference is non-null, so a slot holding only empty
        /// entries counts as having no effects.
        /// </summary>
        public bool ContainsEntries()
        {
            if (effects != null && effects.Length > 0)
            {
                foreach (var item in effects)
                {
                    if (item != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void InitCache()
        {
            // Reads both effects.Length and cacheCount.Length, so both arrays are expected to be
            // assigned before Start.
            mInstanceCaches = new EffectInstanceCache[this.effects.Length];
            for (int i = 0; i < mInstanceCaches.Length; i++)
            {
                mInstanceCaches[i] = new EffectInstanceCache();
                mInstanceCaches[i].mBasePrefab = effects[i];
                // Example: with 3 effects and cacheCount {4, 0}, the caches get sizes 4, 1 (zero
                // is not positive) and 1 (no entry).
                if (cacheCount.Length > i && cacheCount[i] > 0)
                {
                    mInstanceCaches[i].SetCacheCount(cacheCount[i]);
                }
                else
                {
                    mInstanceCaches[i].SetCacheCount(1);
                }
            }
        }

        /// <summary>
        /// Works when InitCache never ran, and leaves mInstanceCaches null so a later InitCache
        /// starts from scratch.
        /// </summary>
        public void ClearCache()
        {
            if (mInstanceCaches != null && mInstanceCaches.Length > 0)
            {
                foreach (var item in mInstanceCaches)
                {
                    item.ClearCache();
                }
            }
            mInstanceCaches = null;
        }

        /// <summary>
        /// An index outside the cache range returns null instead of throwing, but the caches must
        /// already exist because Length is read.
        /// </summary>
        public GameObject InstantiateFromCache(int index)
        {
            if (index >= 0 && index < mInstanceCaches.Length)
            {
                return mInstanceCaches[index].InstantiateEffect(false, true);
            }
            return null;
        }
    }

    /// <summary>
    /// One container per EHeroCombatFX value, read by casting the enum to int.
    /// </summary>
    public FXContainer[] combatFXPrefabs;
    /// <summary>
    /// Parent for the revive wings effects; while it is null StartReviveWings spawns nothing.
    /// </summary>
    public GameObject reviveWingsObject;

    /// <summary>
    /// Live instances from StartClashSparks, kept until EndClashSparks; null means none are active.
    /// The four arrays below follow the same rule for their own Start/End pair.
    /// </summary>
    private GameObject[] mClashSparks;
    private GameObject[] mFluxLines;
    private GameObject[] mReviveEffects;
    private GameObject[] mReviveWings;
    private GameObject[] mFinisherEffects;

    /// <summary>
    /// Allocates the 16 slots up front; Unity's serialized inspector data replaces this array when
    /// the component loads.
    /// </summary>
    public HeroCombatFXManager()
    {
        combatFXPrefabs = new FXContainer[16];
    }

    /// <summary>
    /// Builds every container's caches before any Spawn or Start method draws from them.
    /// </summary>
    private void Start()
    {
        foreach (var item in this.combatFXPrefabs)
        {
            item.InitCache();
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Releases the caches built in Start.
    /// </summary>
    private void OnDestroy()
    {
        foreach (var item in this.combatFXPrefabs)
        {
            item.ClearCache();
        }
    }

    /// <summary>
    /// Places the effect in world space at the weapon joint without parenting it, so it stays where
    /// the parry happened.
    /// </summary>
    public void SpawnParryEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.ParryFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ParryFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.ParryFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().hero.mWeaponScript.m_weaponJoint.transform.position;
                gameObject.transform.rotation = CombatManager.Get().hero.mWeaponScript.m_weaponJoint.transform.rotation;
                // Pushes the effect 0.4 units along the joint's local forward axis; with an
                // identity rotation at (1, 2, 3) it ends at (1, 2, 3.4).
                gameObject.transform.position += gameObject.transform.rotation * new Vector3(0.0f, 0.0f, 0.4f);
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Unlike the normal parry, the effect is parented to the weapon joint and follows the weapon,
    /// with the same 0.4 forward offset given as a local position.
    /// </summary>
    public void SpawnPerfectParryEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.PerfectParryFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.PerfectParryFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.PerfectParryFX].InstantiateFromCache(i);
                // The object returned by AttachChild is the one positioned and activated from here
                // on.
                gameObject = PaperDollUtility.AttachChild(gameObject, CombatManager.Get().hero.mWeaponScript.m_weaponJoint.transform, false);
                gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.4f);
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Parented to the shield joint; the local position is left as AttachChild sets it.
    /// </summary>
    public void SpawnBlockEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.BlockFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.BlockFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.BlockFX].InstantiateFromCache(i);
                gameObject = PaperDollUtility.AttachChild(gameObject, CombatManager.Get().hero.mShieldScript.m_shieldJoint.transform, false);
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    public void SpawnPerfectBlockEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.PerfectBlockFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.PerfectBlockFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.PerfectBlockFX].InstantiateFromCache(i);
                gameObject = PaperDollUtility.AttachChild(gameObject, CombatManager.Get().hero.mShieldScript.m_shieldJoint.transform, false);
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Uses only the enemy root's position; rotation stays whatever the cached instance carries.
    /// </summary>
    public void SpawnRageOutroFinisherEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.RageOutroFinisherFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.RageOutroFinisherFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.RageOutroFinisherFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.gameObject.transform.position;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Any sparks still running are returned to their caches before a new set is spawned, so
    /// repeated clashes never stack instances.
    /// </summary>
    public void StartClashSparks()
    {
        if (mClashSparks != null)
        {
            this.EndClashSparks();
        }
        if (HasEffectEntries(EHeroCombatFX.ClashSparksFX))
        {
            mClashSparks = new GameObject[combatFXPrefabs[(int)EHeroCombatFX.ClashSparksFX].effects.Length];
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ClashSparksFX].effects.Length; i++)
            {
                mClashSparks[i] = PaperDollUtility.AttachChild(combatFXPrefabs[(int)EHeroCombatFX.ClashSparksFX].InstantiateFromCache(i), CombatManager.Get().hero.mWeaponScript.m_weaponJoint.transform, false);
                mClashSparks[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.4f);
                mClashSparks[i].SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Null entries are skipped, and the field is reset to null so StartClashSparks knows nothing
    /// is active.
    /// </summary>
    public void EndClashSparks()
    {
        if (mClashSparks == null)
        {
            return;
        }
        for (int i = 0; i < mClashSparks.Length; i++)
        {
            if (mClashSparks[i] != null)
            {
                EffectCacheInstance component = mClashSparks[i].GetComponent<EffectCacheInstance>();
                // Hands the instance back through its EffectCacheInstance component.
                component.Destroy();
                mClashSparks[i] = null;
            }
        }
        mClashSparks = null;
    }

    /// <summary>
    /// The lines are parented to the HUD camera, so they move with the view instead of staying in
    /// the world.
    /// </summary>
    public void StartFluxLines()
    {
        if (mFluxLines != null)
        {
            this.EndFluxLines();
        }
        if (HasEffectEntries(EHeroCombatFX.FluxLinesFX))
        {
            mFluxLines = new GameObject[combatFXPrefabs[(int)EHeroCombatFX.FluxLinesFX].effects.Length];
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.FluxLinesFX].effects.Length; i++)
            {
                mFluxLines[i] = PaperDollUtility.AttachChild(combatFXPrefabs[(int)EHeroCombatFX.FluxLinesFX].InstantiateFromCache(i), HUDVisible.instance.cameraObject.camera.transform, false);
                mFluxLines[i].SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Toggles the renderers of every particle system under the active flux lines without stopping
    /// or destroying them; EndFluxLines is still needed to release them.
    /// </summary>
    public void HideFluxLines(bool hide)
    {
        if (mFluxLines == null)
        {
            return;
        }
        for (int i = 0; i < mFluxLines.Length; i++)
        {
            if (mFluxLines[i] != null)
            {
                ParticleSystem[] ps = mFluxLines[i].GetComponentsInChildren<ParticleSystem>();
                if (ps != null && ps.Length > 0)
                {
                    foreach (var p in ps)
                    {
                        p.renderer.enabled = !hide;
                    }
                }
            }
        }
    }

    public void EndFluxLines()
    {
        if (mFluxLines == null)
        {
            return;
        }
        for (int i = 0; i < mFluxLines.Length; i++)
        {
            if (mFluxLines[i] != null)
            {
                EffectCacheInstance component = mFluxLines[i].GetComponent<EffectCacheInstance>();
                component.Destroy();
                mFluxLines[i] = null;
            }
        }
        mFluxLines = null;
    }

    /// <summary>
    /// Spawned at the enemy's combatFXSpawnBone position and rotation, and skipped entirely when
    /// the enemy has no such bone. The other proc effects and the standard hit use the same
    /// placement.
    /// </summary>
    public void SpawnProcCritEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.ProcCritFX) && CombatManager.Get().enemy.combatFXSpawnBone != null)
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ProcCritFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.ProcCritFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.combatFXSpawnBone.transform.position;
                gameObject.transform.rotation = CombatManager.Get().enemy.combatFXSpawnBone.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    public void SpawnProcFireEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.ProcFireFX) && CombatManager.Get().enemy.combatFXSpawnBone != null)
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ProcFireFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.ProcFireFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.combatFXSpawnBone.transform.position;
                gameObject.transform.rotation = CombatManager.Get().enemy.combatFXSpawnBone.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    public void SpawnProcPoisonEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.ProcPoisonFX) && CombatManager.Get().enemy.combatFXSpawnBone != null)
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ProcPoisonFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.ProcPoisonFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.combatFXSpawnBone.transform.position;
                gameObject.transform.rotation = CombatManager.Get().enemy.combatFXSpawnBone.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    public void SpawnProcShockEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.ProcShockFx) && CombatManager.Get().enemy.combatFXSpawnBone != null)
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ProcShockFx].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.ProcShockFx].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.combatFXSpawnBone.transform.position;
                gameObject.transform.rotation = CombatManager.Get().enemy.combatFXSpawnBone.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Placed at the hero's world transform, not parented.
    /// </summary>
    public void SpawnFluxActivateEffect()
    {
        if (HasEffectEntries(EHeroCombatFX.FluxActivateFX))
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.FluxActivateFX].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.FluxActivateFX].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().hero.transform.position;
                gameObject.transform.rotation = CombatManager.Get().hero.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// The array is sized for every prefab in the slot but only index 0 is spawned, parented to the
    /// hero; the other entries stay null and EndReviveEffect skips them.
    /// </summary>
    public void StartReviveEffect()
    {
        if (mReviveEffects != null)
        {
            this.EndReviveEffect();
        }
        if (HasEffectEntries(EHeroCombatFX.ReviveFX))
        {
            mReviveEffects = new GameObject[combatFXPrefabs[(int)EHeroCombatFX.ReviveFX].effects.Length];
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ReviveFX].effects.Length; i++)
            {
                if (i == 0)
                {
                    mReviveEffects[i] = PaperDollUtility.AttachChild(combatFXPrefabs[(int)EHeroCombatFX.ReviveFX].InstantiateFromCache(i), CombatManager.Get().hero.transform, false);
                    mReviveEffects[i].SetActiveRecursively(true);
                }
            }
        }
    }

    public void EndReviveEffect()
    {
        if (mReviveEffects == null)
        {
            return;
        }
        for (int i = 0; i < mReviveEffects.Length; i++)
        {
            if (mReviveEffects[i] != null)
            {
                EffectCacheInstance component = mReviveEffects[i].GetComponent<EffectCacheInstance>();
                component.Destroy();
                mReviveEffects[i] = null;
            }
        }
        mReviveEffects = null;
    }

    /// <summary>
    /// The array is allocated even when reviveWingsObject is null, leaving every entry null.
    /// </summary>
    public void StartReviveWings()
    {
        if (mReviveWings != null)
        {
            this.EndReviveWings();
        }
        if (HasEffectEntries(EHeroCombatFX.ReviveWings))
        {
            mReviveWings = new GameObject[combatFXPrefabs[(int)EHeroCombatFX.ReviveWings].effects.Length];
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.ReviveWings].effects.Length; i++)
            {
                if (reviveWingsObject != null)
                {
                    mReviveWings[i] = PaperDollUtility.AttachChild(combatFXPrefabs[(int)EHeroCombatFX.ReviveWings].InstantiateFromCache(i), reviveWingsObject.transform, false);
                    mReviveWings[i].SetActiveRecursively(true);
                }
            }
        }
    }

    public void EndReviveWings()
    {
        if (mReviveWings == null)
        {
            return;
        }
        for (int i = 0; i < mReviveWings.Length; i++)
        {
            if (mReviveWings[i] != null)
            {
                EffectCacheInstance component = mReviveWings[i].GetComponent<EffectCacheInstance>();
                component.Destroy();
                mReviveWings[i] = null;
            }
        }
        mReviveWings = null;
    }

    /// <summary>
    /// Parented to Camera.main, so the finisher effects follow the main camera.
    /// </summary>
    public void StartFinisherEffect()
    {
        if (mFinisherEffects != null)
        {
            this.EndFinisherEffect();
        }
        if (HasEffectEntries(EHeroCombatFX.FinisherFX))
        {
            mFinisherEffects = new GameObject[combatFXPrefabs[(int)EHeroCombatFX.FinisherFX].effects.Length];
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.FinisherFX].effects.Length; i++)
            {
                mFinisherEffects[i] = PaperDollUtility.AttachChild(combatFXPrefabs[(int)EHeroCombatFX.FinisherFX].InstantiateFromCache(i), Camera.main.transform, false);
                mFinisherEffects[i].SetActiveRecursively(true);
            }
        }
    }

    public void EndFinisherEffect()
    {
        if (mFinisherEffects == null)
        {
            return;
        }
        for (int i = 0; i < mFinisherEffects.Length; i++)
        {
            if (mFinisherEffects[i] != null)
            {
                EffectCacheInstance component = mFinisherEffects[i].GetComponent<EffectCacheInstance>();
                component.Destroy();
                mFinisherEffects[i] = null;
            }
        }
        mFinisherEffects = null;
    }

    /// <summary>
    /// Same spawn-bone placement and guard as SpawnProcCritEffect.
    /// </summary>
    public void SpawnStandardHitEffects()
    {
        if (HasEffectEntries(EHeroCombatFX.StandardHit) && CombatManager.Get().enemy.combatFXSpawnBone != null)
        {
            for (int i = 0; i < combatFXPrefabs[(int)EHeroCombatFX.StandardHit].effects.Length; i++)
            {
                GameObject gameObject = combatFXPrefabs[(int)EHeroCombatFX.StandardHit].InstantiateFromCache(i);
                gameObject.transform.position = CombatManager.Get().enemy.combatFXSpawnBone.transform.position;
                gameObject.transform.rotation = CombatManager.Get().enemy.combatFXSpawnBone.transform.rotation;
                gameObject.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Every Spawn and Start method checks this first, so both a null slot and a slot with no
    /// non-null prefab are ignored.
    /// </summary>
    private bool HasEffectEntries(EHeroCombatFX effect)
    {
        return combatFXPrefabs[(int)effect] != null && combatFXPrefabs[(int)effect].ContainsEntries();
    }
}
