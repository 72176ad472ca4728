/*
 * Holds one enemy attack as serialized data and answers dodge and parry questions about it. The
 * three dodge queries read only dodgeSafeZone. IsAttackParry compares a hero swing with
 * parryCounter through IsClockValueNeighbor, so a swing one step off the counter still parries.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyMove
{
    public string animName;
    public string parriedAnimName;
    /// <summary>
    /// The *_COUNT defaults here and below mark a value as unset; IsAttackParry, for one, treats an
    /// unset parryCounter as unparryable.
    /// </summary>
    public EEnemyMoveTypes moveType = EEnemyMoveTypes.ENEMY_MOVE_TYPE_COUNT;
    public bool blockable = true;
    public EEnemyAttackDirections directionOfAttack = EEnemyAttackDirections.ENEMY_ATTACK_DIRECTIONS_COUNT;
    public EHeroAttackDirections parryCounter = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    public EEnemyAttackDodgeSafeZones dodgeSafeZone = EEnemyAttackDodgeSafeZones.ENEMY_ATTACK_DODGE_SAFE_ZONE_COUNT;
    public EAttackLimb attackLimb;
    public int attackLandFrame = -1;

    public string stabAttachBone = string.Empty;

    public bool allowOpenings = true;

    public float successMultipler = 1.0f;
    public float exhaustionMultiplier = 1.0f;
    public float rageMultiplier = 1.0f;
    public float damageMultiplier = 1.0f;

    public string heroRecoilAnimName = string.Empty;
    public string heroStunnedAnimName = string.Empty;
    public string cameraRecoilAnimName = string.Empty;

    public bool IsDodgeDirectionSafe(EHeroDodgeDirection direction)
    {
        // Center_Left and Center_Right make one side safe. Both accepts any real direction but
        // rejects the HERO_DODGE_DIRECTION_COUNT marker. Center and an unset zone fall through to
        // false.
        switch(dodgeSafeZone)
        {
            case EEnemyAttackDodgeSafeZones.Left:
            case EEnemyAttackDodgeSafeZones.Center_Left:
                return direction == EHeroDodgeDirection.DodgeLeft;
            case EEnemyAttackDodgeSafeZones.Right:
            case EEnemyAttackDodgeSafeZones.Center_Right:
                return direction == EHeroDodgeDirection.DodgeRight;
            case EEnemyAttackDodgeSafeZones.Both:
                return direction != EHeroDodgeDirection.HERO_DODGE_DIRECTION_COUNT;
            case EEnemyAttackDodgeSafeZones.None:
                return false;
        }

        return false;
    }

    public bool IsCenterDodgeEffective()
    {
        return (dodgeSafeZone == EEnemyAttackDodgeSafeZones.Center)
            || (dodgeSafeZone == EEnemyAttackDodgeSafeZones.Center_Left)
            || (dodgeSafeZone == EEnemyAttackDodgeSafeZones.Center_Right);
    }

    public bool IsMoreThanOneSafeDodge()
    {
        // True for every zone other than Center, None, Left and Right, so also for Both, the two
        // centre-plus-side zones and the unset default.
        return (dodgeSafeZone != EEnemyAttackDodgeSafeZones.Center)
            && (dodgeSafeZone != EEnemyAttackDodgeSafeZones.None)
            && (dodgeSafeZone != EEnemyAttackDodgeSafeZones.Left)
            && (dodgeSafeZone != EEnemyAttackDodgeSafeZones.Right);
    }

    public static bool IsClockValueNeighbor(int a, int b)
    {
        // Treats the values as eight positions 0 to 7 on a ring. For example, 3 and 4 give diff 1,
        // and 0 and 7 wrap round, but equal values (diff 0) or 2 and 5 are not neighbours.
        int diff = Mathf.Abs(a - b);

        if (diff == 1)
            return true;

        if ((a == 0 && b == 7) || (a == 7 && b == 0))
            return true;

        return false;
    }

    public bool IsAttackParry(EHeroAttackDirections direction)
    {
        if (parryCounter == EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT)
        {
            return false;
        }

        if (parryCounter == direction)
        {
            return true;
        }

        // Works on the enums' integer values, so a swing one step either side of parryCounter also
        // parries.
        return IsClockValueNeighbor((int)direction, (int)parryCounter);
    }
}
